/*
 * Internal set of the three license states; Valid is 0, the default value of the type.
 */
namespace Demands.Services.Licensing;

internal enum LicenseStatusValue
{
    Valid,
    Invalid,
    Expired
}
