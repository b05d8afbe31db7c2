/*
 * Links the Company type with its MDM entity descriptor in both directions. Any other type or name
 * yields null, so callers can try several resolvers. The shared descriptor names the type
 * "Company" and reads ids through Company.Id.
 */
using Cyriren.Mdm;
using Solo.Mdm.Shared.Models;
using System;

namespace Solo.Mdm.Shared.Services
{
    public class CompanyMdmEntityTypeResolver : IMdmEntityTypeResolver
    {
        public EntityType GetEntityType(Type objectType)
        {
            if (objectType == typeof(Company))
            {
                return EntityType;
            }
            return null;
        }

        public Type GetObjectType(string entityType)
        {
            if (entityType == EntityType.TypeName)
            {
                return typeof(Company);
            }
            return null;
        }

        /// <summary>
        /// The id delegate casts its argument, so passing anything other than a Company throws
        /// InvalidCastException.
        /// </summary>
        public static readonly EntityType EntityType = new()
        {
            TypeName = nameof(Company),
            GetEntityIdDelegate = x => ((Company)x).Id
        };
    }
}
