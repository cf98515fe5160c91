/*
 * Holds one settable, global ServiceProvider for static lookups; null until assigned.
 */
using Microsoft.Extensions.DependencyInjection;

namespace QuaroTro.Services
{
    public static class ServiceLocator
    {
        public static ServiceProvider ServiceProvider { get; set; }
    }
}
