/*
 * Selects and applies date-versioned migration patches to documents in two phases. At construction
 * each document type id is mapped to the patches whose Type is assignable from that factory's
 * generic document type. ApplyPrepatches runs on the DocumentDataDTO and remembers, per document
 * id, the selected prepatches flagged IsPrepatchRequired. ApplyPatches later runs on the built
 * Document inside a transaction: it applies plain patches plus only those remembered
 * prepatch-dependent ones, then forgets them, so the prepatch pass must come first. Patches are
 * grouped by TypeId, and each group's stored version is compared with the newest PatchDate in that
 * group.
 */
using Demands.Core.Model.Documents;
using Demands.Services;
using Demands.Services.Types.Factories;
using Demands.Core.Data.API;
using Demands.Core.Data.DTO;
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;
using System.Globalization;

namespace Demands.Storage.Patches
{
    /// <summary>
    /// Предоставляет патчи миграции документов для различных типов документов и отслеживает применяемые патчи.
    /// </summary>
    public class DocumentMigrationPatchProvider : IDocumentMigrationPatchProvider
    {
        /// <summary>
        /// Filled once in the constructor; a type with no applicable patches has no entry, and
        /// lookups then yield no groups.
        /// </summary>
        private readonly Dictionary<Guid, List<IDocumentMigrationPatch>> _patchesByDocumentType;

        /// <summary>
        /// Коллекция ранее примененных ПРЕПАТЧЕЙ
        /// </summary>
        private readonly ConcurrentDictionary<Guid, List<IDocumentMigrationPatch>> _appliedPrepatchesByDocumentId;

        private readonly DocumentPatchConfiguration _configuration;
        private readonly ILogger _logger;

        /// <summary>
        /// Year, month and day separated by dots, parsed with the invariant culture.
        /// </summary>
        public string DateFormat => "yyyy.MM.dd";

        public DocumentMigrationPatchProvider(IEnumerable<IDocumentMigrationPatch> patches, IEnumerable<IDocumentTypeFactory> factories, DocumentPatchConfiguration configuration, ILogger<IDocumentMigrationPatchProvider> logger)
        {
            _configuration = configuration;
            _logger = logger;

            _appliedPrepatchesByDocumentId = new ConcurrentDictionary<Guid, List<IDocumentMigrationPatch>>();

            // Keeps only patches typed as Document or a subclass, and drops a null Type so later
            // IsAssignableFrom calls never receive null.
            var validPatches = patches
                .Where(p => p.Type != null && typeof(Document).IsAssignableFrom(p.Type))
                .ToList();

            _patchesByDocumentType = new Dictionary<Guid, List<IDocumentMigrationPatch>>();

            foreach (var factory in factories)
            {
                // Factories not derived from DocumentTypeFactory<T> yield no type and are skipped.
                var documentType = GetGenericDocumentType(factory);
                if (documentType == null)
                    continue;

                // A patch applies when its Type is the document class or a base of it, so a patch
                // typed as Document applies to every type.
                var applicablePatches = validPatches
                    .Where(patch => patch.Type.IsAssignableFrom(documentType))
                    .ToList();

                if (applicablePatches.Count > 0)
                {
                    // If two factories share a TypeId, the later one overwrites the earlier entry.
                    _patchesByDocumentType[factory.TypeId] = applicablePatches;
                }
            }
        }

        public void ApplyPrepatches(DocumentDataDTO dataDTO)
        {
            if (!CanApplyPrepatches(dataDTO))
                return;

            var sortedPrepatches = GetSortedPrepatchesToApply(dataDTO);
            // If no required prepatch is selected, any earlier entry for this id is left
            // unchanged.
            if (sortedPrepatches.Any(x => x.IsPrepatchRequired))
            {
                var assignedPrepatches = sortedPrepatches.Where(x => x.IsPrepatchRequired).ToList();
                _appliedPrepatchesByDocumentId[dataDTO.Id] = assignedPrepatches;
            }

            _logger.LogDebug("Применяемые патчи: {Patches}", string.Join(",", sortedPrepatches.Select(x => x.Type.Name)));

            // Prepatches run in ascending PatchDate order.
            foreach (var patch in sortedPrepatches)
            {
                patch.ApplyPrepatch(dataDTO);
            }
        }

        public async Task ApplyPatches(Document document, DocumentDataDTO dataDTO, DocumentTransaction documentTransaction)
        {
            // When patching is off or the document is current, the remembered prepatches are
            // dropped so they cannot affect a later call.
            if (!CanApplyPatches(document))
            {
                _appliedPrepatchesByDocumentId.TryRemove(document.Id, out _);
                return;
            }

            try
            {
                await documentTransaction(document.Id, async () =>
                {
                    // Must stay before the patch loop, so it receives the document before any
                    // patch runs.
                    DocumentStorage.AddOriginalSnapshotForUpdate(document);
                    var patches = GetSortedPatchesToApply(document, dataDTO);

                    foreach (var patch in patches)
                    {
                        await patch.ApplyAsync(document, dataDTO);
                    }

                    // Saves only if some document version is missing from the DTO or differs from
                    // it; if every document version matches the DTO, nothing is written.
                    var dataVersions = dataDTO.Versions.ToDictionary(x => x.Key, x => DateOnly.ParseExact(x.Value, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None));
                    if (document.Versions.Any(v => !dataVersions.TryGetValue(v.Key, out var dataVersion) || v.Value != dataVersion))
                    {
                        DocumentStorage.Update(document);
                    }

                    // Cleared only on success; after an exception the entry stays until a later
                    // ApplyPatches call for this id.
                    _appliedPrepatchesByDocumentId.TryRemove(document.Id, out _);
                    return document;
                });
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the caller is not told that patching failed.
                _logger.LogError("Failed to save applied patches. Versions: {Versions}, Document Type {DocumentType}, Document {Document}. {Exception}", document.Versions, document.Type.Id, document.Id, ex);
            }
        }

        private bool CanApplyPatches(Document document)
        {
            if (!_configuration.EnableSourcePatching)
                return false;

            // True when any group's newest PatchDate is missing from the document's versions or
            // differs from it.
            var latestVersions = GetLatestVersions(document.Type.Id);
            return latestVersions.Any(x => !document.Versions.TryGetValue(x.Key, out var version) || version != x.Value);
        }


        private bool CanApplyPrepatches(DocumentDataDTO dataDTO)
        {
            if (dataDTO == null)
                return false;

            var latestVersions = GetLatestVersions(dataDTO.TypeId);
            // The same test made on the DTO's string versions; a string not matching DateFormat
            // makes ParseExact throw FormatException.
            var isPatchingNeeded = latestVersions.Any(x => !dataDTO.Versions.TryGetValue(x.Key, out var version) || DateOnly.ParseExact(version, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None) != x.Value);

            if (!isPatchingNeeded)
            {
                _logger.LogDebug("Не можем применить препатчи из-за версий");
            }

            return isPatchingNeeded;
        }

        /// <summary>
        /// Gives, per group TypeId, the newest PatchDate among the type's patches, or an empty map
        /// for an unknown type.
        /// </summary>
        public Dictionary<Guid, DateOnly> GetLatestVersions(Guid documentTypeId)
        {
            var typePatches = GetTypePatches(documentTypeId);
            var latestVersions = new Dictionary<Guid, DateOnly>();

            foreach (var grouping in typePatches)
            {
                latestVersions[grouping.Key] = grouping.Max(x => x.PatchDate);
            }

            return latestVersions;
        }

        private List<IGrouping<Guid, IDocumentMigrationPatch>> GetTypePatches(Guid documentTypeId)
        {
            if (!_patchesByDocumentType.TryGetValue(documentTypeId, out var typePatches))
                return new List<IGrouping<Guid, IDocumentMigrationPatch>>();

            return typePatches
                .GroupBy(x => x.TypeId)
                .ToList();
        }

        private List<IDocumentMigrationPatch> GetSortedPatchesToApply(Document document, DocumentDataDTO dataDTO)
        {
            var typePatchGroups = GetTypePatches(document.Type.Id);
            var patchesToApply = new List<IDocumentMigrationPatch>();

            foreach (var grouping in typePatchGroups)
            {
                // A group absent from the document is written into document.Versions as
                // DateOnly.MinValue, so every patch in that group counts as newer.
                document.Versions.TryAdd(grouping.Key, DateOnly.MinValue);
                var versionDate = document.Versions[grouping.Key];

                // A patch needing a prepatch is taken only if it is in the list that
                // ApplyPrepatches remembered for this document.
                var patchesAfterVersion = grouping
                    .Where(x => versionDate < x.PatchDate && x.CanApply(document, dataDTO))
                    .Where(x => !x.IsPrepatchRequired || (_appliedPrepatchesByDocumentId.TryGetValue(document.Id, out var prepatches) && prepatches.Contains(x)));

                patchesToApply.AddRange(patchesAfterVersion);
            }

            // Merges all groups and orders them by PatchDate, so patches from different groups
            // interleave by date.
            return patchesToApply.OrderBy(x => x.PatchDate).ToList();
        }

        private List<IDocumentMigrationPatch> GetSortedPrepatchesToApply(DocumentDataDTO dataDTO)
        {
            var typePatchGroups = GetTypePatches(dataDTO.TypeId);
            var prepatchesToApply = new List<IDocumentMigrationPatch>();

            foreach (var grouping in typePatchGroups)
            {
                var hasVersion = dataDTO.Versions.TryGetValue(grouping.Key, out var dataVersion);
                // A missing group version counts as DateOnly.MinValue and selects every prepatch
                // in that group; nothing is written back to the DTO.
                var versionDate = hasVersion ? DateOnly.Parse(dataVersion) : DateOnly.MinValue;

                var patchesAfterVersion = grouping
                    .Where(x => versionDate < x.PatchDate && x.CanApplyPrepatch(dataDTO));

                prepatchesToApply.AddRange(patchesAfterVersion);
            }

            return prepatchesToApply.OrderBy(x => x.PatchDate).ToList();
        }

        /// <summary>
        /// Walks up the factory's class chain to the first DocumentTypeFactory&lt;T&gt; and returns
        /// T, or null once the chain ends.
        /// </summary>
        private Type? GetGenericDocumentType(IDocumentTypeFactory factory)
        {
            var type = factory.GetType();
            while (type != null)
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(DocumentTypeFactory<>))
                {
                    return type.GetGenericArguments()[0];
                }
                type = type.BaseType!;
            }
            return null;
        }
    }
}
