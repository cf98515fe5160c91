// The two halves of the Android project (QuaroTro.Droid and ZalsaTra) and the root files call each
// other and the core and app classes without importing their namespaces.
global using ZalsaTra;
global using CydaTro;
global using QuaroTro;
