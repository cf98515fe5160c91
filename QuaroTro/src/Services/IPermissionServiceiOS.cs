/*
 * One awaited query giving photo-library access as an EnumPhotoAccessStatus value.
 */
using QuaroTro.EnumForms;
using System.Threading.Tasks;

namespace QuaroTro.Services
{
    public interface IPermissionServiceiOS
    {
        Task<EnumPhotoAccessStatus> CheckPhotoLibraryPermissionAsync();

    }
}
