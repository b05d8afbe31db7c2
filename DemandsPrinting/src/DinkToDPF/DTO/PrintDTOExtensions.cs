using Demands.Core;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Printing.DinkToDPF.DTO;

/// <summary>
/// Model to print data through the print converter registered for the value's type and the print
/// DTO type (<see cref="DTOConverterMark.Print"/>). A null value prints as null.
/// </summary>
public static class PrintDTOExtensions
{
    public static DocumentPrintDTO ToPrintDTO(this Document self) => ToDTO<DocumentPrintDTO>(self);

    public static EmployeePrintDTO ToPrintDTO(this Employee self) => ToDTO<EmployeePrintDTO>(self);

    /// <summary>Any slot kind (approvement, preapprovement, acquaintance, implementation) by its converter.</summary>
    public static SignatureSlotPrintDTO ToPrintDTO(this SignatureSlot self) => ToDTO<SignatureSlotPrintDTO>(self);

    private static TPrintDTO ToDTO<TPrintDTO>(object entity) where TPrintDTO : class
    {
        if (entity == null)
            return null;

        return (TPrintDTO)GetConverter(entity.GetType(), typeof(TPrintDTO)).ConvertToDTO(entity);
    }

    /// <summary>
    /// The converter of the value's own type, or else of its nearest base type that has one (a
    /// document of a specific type prints as a document); two for one type is a registration error.
    /// </summary>
    private static IDTOConverter GetConverter(Type entityType, Type printDTOType)
    {
        var converters = Service<DTOConverter>.GetInstance();
        for (var type = entityType; type != null; type = type.BaseType)
        {
            var converter = converters.Get(DTOConverterMark.Print, type, printDTOType).SingleOrDefault();
            if (converter != null)
                return converter;
        }

        throw new InvalidOperationException($"No print converter from {entityType.Name} to {printDTOType.Name} is registered.");
    }
}
