/*
 * Keeps a search index of document relation graphs, where each document is a node holding its
 * parent ids and the id of the graph it belongs to. UpdateRelationGraphs finds the graphs touched
 * by a document and its None-type relation sources and loads their nodes into a map keyed by id.
 * It then creates or refreshes the document's node, adds nodes for unindexed parents, and walks
 * parent links so connected nodes share one graph id before writing the changed nodes back.
 * GetRelationGraph reads the nodes of the graph a document belongs to. Updates run one at a time
 * through a semaphore owned by the service instance.
 */
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Cyriren.SearchEngine;
using Solo.Toolbox.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Infrastructure.Search.DocumentRelations
{
    internal class DocumentRelationService : IDocumentRelationService
    {
        /// <summary>
        /// Finds the document's own entry for the requested relation type, reading only its graph
        /// id. It then loads the nodes stored under that graph id, at most 1000, and converts each
        /// through Create.
        /// </summary>
        public async Task<List<DocumentNode>> GetRelationGraph(Document document, DocumentRelationType relationType, CancellationToken ct)
        {
            var documentEntries = await _searchIndex.GetSearchContext().SearchDocuments(new SearchDocumentsRequest
                {
                    SearchQuery = Query.Build(x => x["Id"].ValueEquals(document.Id) & x["RelationType"].ValueEquals((long)relationType)),
                    StartIndex = 0,
                    Count = 1,
                    TokensToReturn = ["RelationGraphId"]
                },
                ct);

            // A document with no entry of this type gets a one-node graph built on the spot with a
            // fresh graph id; nothing is written to the index.
            if (documentEntries.IsEmpty())
            {
                return [ToNode(document, relationType, Guid.NewGuid())];
            }

            // The request asked for at most one entry, so Single takes it; the null-forgiving
            // Value expects every indexed node to carry a RelationGraphId.
            var graphId = documentEntries.Single().GetTokenGuidValue("RelationGraphId")!.Value;

            var documentNodeEntries = await _searchIndex.GetSearchContext().SearchDocuments(new SearchDocumentsRequest
                {
                    SearchQuery = Query.Build(x => x["RelationGraphId"].ValueEquals(graphId)),
                    StartIndex = 0,
                    Count = 1000,
                    TokensToReturn = DocumentRelationTokens.All
                },
                ct);

            return documentNodeEntries.Select(Create).ToList();
        }

        public async Task UpdateRelationGraphs(Document document)
        {
            // Archived and cancelled documents leave the index untouched; deleted documents
            // continue so their node can be removed.
            if (document.State.In(DocumentState.Archived, DocumentState.Cancelled))
            {
                return;
            }

            // The finally block releases the semaphore on every exit, including the early return
            // below.
            try
            {
                // Ждем обработки предыдущего документа
                await _semaphore.WaitAsync();

                var graphIds = await GetRelationGraphIds(document);

                // Если графов связанных документов нет и у документа нет связей - выходим.
                if (graphIds.IsEmpty() && document.Relations.All(x => x.Type != DocumentRelationType.None))
                {
                    // The test looks only at None-type relations, and All is true on an empty
                    // list. So a document with no relations exits here, as does a deleted document
                    // that was never indexed.
                    return;
                }

                // Получаем все ноды связанных документов и текущего
                var nodesMap = await GetRelationGraphsNodesMap(graphIds);
                // Existing parent nodes enter this set only if FixRelationGraphId changes their
                // graph id.
                var nodesToUpdate = new HashSet<DocumentNode>();
                var documentNode = nodesMap.GetOrDefault(document.Id);

                if (document.State != DocumentState.Deleted)
                {
                    // Если ноду документа не нашли - создаем
                    // Если ноду документа нашли - обновим уникальные поля
                    if (documentNode == null)
                    {
                        // A document found in no loaded graph starts a graph of its own, which the
                        // fix-up pass may merge into a parent's graph.
                        documentNode = ToNode(document, DocumentRelationType.None, Guid.NewGuid());
                        nodesMap.Add(documentNode.Id, documentNode);
                    }
                    else
                    {
                        // Only display fields and ParentIds are copied; the existing node keeps
                        // its RelationGraphId, and the Guid passed here is discarded.
                        var node = ToNode(document, DocumentRelationType.None, Guid.NewGuid());
                        documentNode.Title = node.Title;
                        documentNode.Subtitle = node.Subtitle;
                        documentNode.ParentIds = node.ParentIds;
                    }

                    nodesToUpdate.Add(documentNode);
                }
                else if (documentNode != null)
                {
                    // Removing the node from the map as well keeps it from being rewritten or from
                    // linking other nodes during the fix-up pass.
                    await _searchIndex.RemoveDocument(documentNode.Id);
                    nodesMap.Remove(documentNode.Id);
                }

                // Получаем список пар Id документа - Ищем в Map существующую ноду.
                var parents = document.Relations
                    .Where(x => x.Type == DocumentRelationType.None)
                    .Select(x => new { NodeId = x.Source.Id, Node = nodesMap.GetOrDefault(x.Source.Id), Relation = x })
                    .ToList();

                // Для всех пар отношений, для которых не найдена нода (новые документы в графаз связанных), создаем ноду и добавляем ее в Dictionary.
                var relationGraphId = documentNode?.RelationGraphId ?? Guid.NewGuid();

                // Parents with no loaded node join the document's graph, or a fresh one if the
                // document's node was removed. The relation-based ToNode sets no ParentIds.
                foreach (var nodeToCreatePair in parents.Where(x => x.Node == null))
                {
                    var newNode = ToNode(nodeToCreatePair.Relation, relationGraphId);
                    nodesToUpdate.Add(newNode);
                    nodesMap.Add(newNode.Id, newNode);
                }

                // Сортируем в порядке создания
                var sortedChildFirstNodes = nodesMap
                    .Values
                    .OrderByDescending(x => parents.Any(n => n.NodeId == x.Id))
                    .ThenByDescending(x => x.Id == documentNode?.Id);

                // Все ноды, которые не относятся к текущему документу, но их родительские ноды, относятся к графу текущего документа.
                FixRelationGraphId(sortedChildFirstNodes, out var fixedNodes);
                // The ordering puts the document's parents first, then its own node, then the
                // other loaded nodes, so the fix-up seeds from a parent and spreads that parent's
                // graph id. The ordering is evaluated only when FixRelationGraphId lists it.
                nodesToUpdate.AddRange(fixedNodes);

                // The deleted document's node was removed above, so this write carries only
                // created, refreshed and regraphed nodes.
                await _searchIndex.PutDocuments(nodesToUpdate);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// ORs one equality query per graph id and reads at most 1000 entries. Empty input returns
        /// an empty map without querying.
        /// </summary>
        private async Task<Dictionary<Guid, DocumentNode>> GetRelationGraphsNodesMap(IReadOnlyCollection<Guid> relationGraphIds)
        {
            if (relationGraphIds.IsEmpty())
            {
                return [];
            }

            var query = relationGraphIds.Count == 1
                ? Query.Build(x => x["RelationGraphId"].ValueEquals(relationGraphIds.First()))
                : relationGraphIds.Select(x => Query.Build(d => d["RelationGraphId"].ValueEquals(x))).Aggregate((x, y) => x | y);

            var documentEntries = await _searchIndex.GetSearchContext().SearchDocuments(new SearchDocumentsRequest
                {
                    SearchQuery = query,
                    StartIndex = 0,
                    Count = 1000,
                    TokensToReturn = DocumentRelationTokens.All
                },
                CancellationToken.None);

            return documentEntries.Select(Create).ToDictionary(x => x.Id);
        }

        /// <summary>
        /// Only sources that already have an indexed node add an id. For example, a new document
        /// whose two parents both sit in graph A yields just [A].
        /// </summary>
        private async Task<List<Guid>> GetRelationGraphIds(Document document)
        {
            var query = Query.Build(x => x["Id"].ValueEquals(document.Id));

            foreach (var relationInfo in document.Relations.Where(x => x.Type == DocumentRelationType.None))
            {
                query |= Query.Build(x => x["Id"].ValueEquals(relationInfo.Source.Id));
            }

            var searchContext = _searchIndex.GetSearchContext();

            var request = new SearchDocumentsRequest
            {
                SearchQuery = query,
                StartIndex = 0,
                Count = 1000,
                TokensToReturn = ["Id", "RelationGraphId", "RelationType"]
            };

            var result = await searchContext.SearchDocuments(request);

            return result.Select(x => x.GetTokenGuidValue("RelationGraphId")!.Value).Distinct().ToList();
        }

        /// <summary>
        /// Walks the nodes in groups along parent links in both directions. The first pending node
        /// seeds a group and fixes the target graph id. Each pass takes pending nodes that list a
        /// current node as parent, or that a current node lists as parent, gives them the target
        /// id, and makes them the next frontier.
        /// </summary>
        private void FixRelationGraphId(IEnumerable<DocumentNode> nodes, out List<DocumentNode> fixedNodes)
        {
            var sortedNodes = nodes.ToList();
            fixedNodes = new List<DocumentNode>();

            if (sortedNodes.IsEmpty())
            {
                return;
            }

            var workNodes = new List<DocumentNode>();
            var graphId = Guid.Empty;

            while (sortedNodes.Any())
            {
                // An empty frontier means the previous group is finished, so the next pending node
                // seeds a new group with its own graph id.
                if (workNodes.IsEmpty())
                {
                    workNodes.Add(sortedNodes[0]);
                    graphId = workNodes[0].RelationGraphId;
                    sortedNodes.RemoveAt(0);
                }

                var workNodesIds = workNodes.Select(x => x.Id).ToList();
                var workNodesParentIds = workNodes.SelectMany(x => x.ParentIds).ToList();

                var relatedNodes = sortedNodes
                    .Where(x => x.ParentIds.Intersect(workNodesIds).Any())
                    .Union(sortedNodes.Where(x => workNodesParentIds.Contains(x.Id)))
                    .ToList();

                // Example: P in graph A, then D in B with parent P, then C in B with parent D. D
                // and then C move to A and are reported as fixed, while the seed P never changes.
                var fixedParentIds = relatedNodes.Where(x => x.RelationGraphId != graphId).ToList();
                fixedParentIds.ForEach(x => x.RelationGraphId = graphId);
                fixedNodes.AddRange(fixedParentIds);

                // Nodes already on the target id still join the frontier so linking continues
                // through them; dropping them from the pending list stops them from being picked
                // again.
                workNodes = relatedNodes;
                sortedNodes.RemoveRange(relatedNodes);
            }
        }

        /// <summary>
        /// The entry must carry a RelationGraphId, since its value is read without a check.
        /// </summary>
        private static DocumentNode Create(IDocumentEntry entry)
        {
            return new DocumentNode
            {
                Id = entry.DocumentId,
                Title = entry.GetTokenStringValue("Title"),
                Subtitle = entry.GetTokenStringValue("Subtitle"),
                RelationGraphId = entry.GetTokenGuidValue("RelationGraphId")!.Value,
                RelationType = entry.GetTokenEnumValue<DocumentRelationType>("RelationType"),
                ParentIds = entry.GetTokenGuidValues("ParentIds")
            };
        }

        /// <summary>
        /// Parent ids are the sources of the document's relations of the same type; for None these
        /// are the same sources the update treats as parents.
        /// </summary>
        private static DocumentNode ToNode(Document document, DocumentRelationType relationType, Guid graphId)
        {
            return new DocumentNode
            {
                Id = document.Id,
                Title = document.Number.ToString(),
                Subtitle = document.Type.GetDocumentTypeHint(document),
                RelationType = relationType,
                RelationGraphId = graphId,
                ParentIds = document.Relations.Where(x => x.Type == relationType).Select(x => x.Source.Id).ToList()
            };
        }

        /// <summary>
        /// Builds a related document's node from the relation's source alone; its subtitle uses the
        /// type's Name rather than the hint used for the document itself.
        /// </summary>
        private static DocumentNode ToNode(DocumentRelationInfo documentRelation, Guid graphId)
        {
            return new DocumentNode
            {
                Id = documentRelation.Source.Id,
                Title = documentRelation.Source.Number.ToString(),
                Subtitle = documentRelation.Source.Type.Name,
                RelationType = documentRelation.Type,
                RelationGraphId = graphId
            };
        }

        private readonly ISearchIndex _searchIndex;
        /// <summary>
        /// A count of one lets only one UpdateRelationGraphs call per service instance run at a
        /// time.
        /// </summary>
        private readonly SemaphoreSlim _semaphore;

        public DocumentRelationService(ISearchIndexProvider searchIndexProvider)
        {
            _semaphore = new SemaphoreSlim(1);
            _searchIndex = searchIndexProvider.DocumentRelationSearchIndex;
        }
    }
}
