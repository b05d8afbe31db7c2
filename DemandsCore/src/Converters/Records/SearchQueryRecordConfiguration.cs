/*
 * Maps search query records to and from DTOs and stores the token list as a JSON string in
 * TokensJson. Two private Convert overloads, chosen by their argument types, do the serializing
 * and parsing with the injected serializer.
 */
using System.Collections.Generic;
using AutoMapper;
using Demands.Common;
using Demands.Core.Data.DTO.Search;
using Demands.Storage.Model;

namespace Demands.Core.Converters.Records;

internal class SearchQueryRecordConfiguration : AutomapperRecordConfiguration<SearchQueryRecord, SearchQueryDataDTO>
{
    private readonly IJsonSerializer _jsonSerializer;

    public SearchQueryRecordConfiguration(IJsonSerializer jsonSerializer)
    {
        _jsonSerializer = jsonSerializer;
    }

    protected override void ConfigureToDTO(IMappingExpression<SearchQueryRecord, SearchQueryDataDTO> config)
    {
        base.ConfigureToDTO(config);
        config.ForMember(
            x => x.Tokens,
            x => x.MapFrom((record, dto) => Convert(record, dto)));
    }

    protected override void ConfigureFromDTO(IMappingExpression<SearchQueryDataDTO, SearchQueryRecord> config)
    {
        base.ConfigureFromDTO(config);
        // IsDeleted is ignored, so the DTO never sets the record's deletion flag.
        config
            .ForMember(
                x => x.IsDeleted,
                x => x.Ignore())
            .ForMember(
                x => x.TokensJson,
                x => x.MapFrom((dto, record) => Convert(dto, record)));
    }

    /// <summary>
    /// Serializes the DTO's token list for TokensJson. The record parameter only fits the MapFrom
    /// signature.
    /// </summary>
    private string Convert(SearchQueryDataDTO dto, SearchQueryRecord a) =>
        _jsonSerializer.Serialize(dto.Tokens);

    /// <summary>
    /// Parses TokensJson back into a list of TokenDataDTO for the Tokens member. The DTO parameter
    /// is unused.
    /// </summary>
    private List<TokenDataDTO> Convert(SearchQueryRecord record, SearchQueryDataDTO a) =>
        _jsonSerializer.Deserialize<List<TokenDataDTO>>(record.TokensJson);
}
