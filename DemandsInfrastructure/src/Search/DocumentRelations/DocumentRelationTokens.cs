/*
 * Holds the token names for relation-graph nodes. Each constant's value equals its own name
 * through nameof, so it matches the literal names used in the index definition and queries.
 */
namespace Demands.Infrastructure.Search.DocumentRelations
{
    internal static class DocumentRelationTokens
    {
        public const string Id = nameof(Id);
        public const string Title = nameof(Title);
        public const string Subtitle = nameof(Subtitle);
        public const string RelationGraphId = nameof(RelationGraphId);
        public const string RelationType = nameof(RelationType);
        public const string ParentIds = nameof(ParentIds);

        /// <summary>
        /// Read requests use this list to return every token that Create needs to rebuild a full
        /// node.
        /// </summary>
        public static readonly string[] All =
        [
            Id,
            Title,
            Subtitle,
            RelationGraphId,
            RelationType,
            ParentIds
        ];
    }
}
