// Stand-in for DinkToPdf.Contracts: what a converter converts and with what tools.
namespace DinkToPdf.Contracts;

public interface IDocument
{
}

public interface ITools
{
}

public interface IConverter
{
}
