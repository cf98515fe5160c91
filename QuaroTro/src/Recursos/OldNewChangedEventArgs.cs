using System;

namespace QuaroTro.Recursos
{
    /// <summary>
    /// Argumentos de evento com o valor anterior e o novo valor
    /// </summary>
    public class OldNewChangedEventArgs : EventArgs
    {
        public OldNewChangedEventArgs(object oldObject, object newObject)
        {
            OldObject = oldObject;
            NewObject = newObject;
        }

        public object OldObject { get; }

        public object NewObject { get; }
    }
}
