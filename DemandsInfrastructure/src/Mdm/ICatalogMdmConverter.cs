namespace Demands.Infrastructure.Mdm;

/// <summary>
/// Converts between a master-data (MDM) model and the catalog model kept locally, both ways.
/// </summary>
public interface ICatalogMdmConverter<TMdmModel, TCatalogModel>
{
    TCatalogModel Convert(TMdmModel mdmModel);

    TMdmModel Convert(TCatalogModel localModel);
}
