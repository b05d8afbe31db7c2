/*
 * Builds a map from each document model type to the non-abstract, non-generic part classes that
 * serve it, found by scanning loaded assemblies for IDocumentPart implementations. The input types
 * are first widened with their base types up to Document. Each part is then assigned to the model
 * type named in its IDocumentPart<> argument, and base parts that have a subclass in the same set
 * are dropped. Finally the hierarchy is walked from Document downward, and base-type parts are
 * copied into derived types unless the derived type already covers the same contract interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Documents;
using Solo.Toolbox.Extensions;

namespace Demands.Services.DocumentParts
{
    public sealed class DocumentTypePartFactory
    {
        public Dictionary<Type, HashSet<Type>> GetPartTypesByModelType(IEnumerable<Type> modelTypes)
        {
            var distinctModelTypeWithBase = GetModelTypesAndBaseTypes(modelTypes);
            var typesDictionary = GetNakedPartTypesByModelType(distinctModelTypeWithBase);

            // The walk is breadth-first from Document, and a type is processed only after its base
            // type. A derived type therefore also receives parts that its base inherited from
            // higher up. Model types that do not descend from Document are never reached and keep
            // only their own parts.
            var modelTypesToProcess = new List<Type> { typeof(Document) };

            while (modelTypesToProcess.Any())
            {
                var modelTypeToProcess = modelTypesToProcess.First();

                var derivedClassModelTypes = distinctModelTypeWithBase.Where(x => x.BaseType == modelTypeToProcess).ToList();

                var basePartTypes = typesDictionary[modelTypeToProcess];

                foreach(var derivedModelType in derivedClassModelTypes)
                {
                    var derivedTypeResolver = typesDictionary.GetOrDefault(derivedModelType);

                    // Назначаем сопоставление производному типу
                    if(derivedTypeResolver == null)
                    {
                        typesDictionary.Add(derivedModelType, basePartTypes);
                    }
                    // Назначаем недостающие обработчики из базового класса
                    else
                    {
                        // Example: Document has part A and SimpleDocument has none; the empty set
                        // passes ShouldAddBasePart, so SimpleDocument gets A.
                        basePartTypes
                            .Where(x => ShouldAddBasePart(derivedTypeResolver, x))
                            .ForEach(x => derivedTypeResolver.Add(x));
                    }

                    modelTypesToProcess.Add(derivedModelType);
                }

                modelTypesToProcess.Remove(modelTypeToProcess);
            }

            return typesDictionary;
        }

        /// <summary>
        /// Returns true, and the base part is added, only when no part already in the derived set
        /// implements a matching contract interface; an empty set always passes.
        /// </summary>
        private bool ShouldAddBasePart(HashSet<Type> partTypes, Type basePartType)
        {
            var documentPartContract = typeof(IDocumentPart<>);

            // The contract interface is the base part's one interface that itself extends
            // IDocumentPart<>. Single throws if there is none or more than one, and
            // GetGenericTypeDefinition throws if that interface is not generic.
            var baseTypeContractInterface = basePartType.GetInterfaces().Single(x => x.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == documentPartContract));
            var contractTypeGenericDefinition = baseTypeContractInterface.GetGenericTypeDefinition();
            var contractTypeGenericArgs = baseTypeContractInterface.GetGenericArguments();

            // Matches an interface that closes the same generic definition with the same number of
            // arguments. Each argument must equal the base's, or may replace a base argument that
            // Document is assignable to. Example: base IX<Document> matches derived
            // IX<SimpleDocument>.
            bool IsContractType(Type interfaceType)
            {
                // Проверка на дженерик (DocumentType)
                if (!interfaceType.IsGenericType)
                {
                    return false;
                }
                // Проверка на дженерик интерфейса
                if (interfaceType.GetGenericTypeDefinition() != contractTypeGenericDefinition)
                {
                    return false;
                }

                var interfaceTypeGenericArgs = interfaceType.GetGenericArguments();

                // Проверка количества параметров интерфейса
                if (contractTypeGenericArgs.Length != interfaceTypeGenericArgs.Length)
                {
                    return false;
                }

                // Проверка на дженерик интерфейса документа
                for (var i = 0; i < contractTypeGenericArgs.Length; i++)
                {
                    // Абстрактный Document можно закрыть производным от него интерфейсом,
                    // тк Document('DocumentType') можно заменить конкретным 'SimpleDocumentType'
                    if (!contractTypeGenericArgs[i].IsAssignableFrom(typeof(Document)) &&
                        contractTypeGenericArgs[i] != interfaceTypeGenericArgs[i])
                    {
                        return false;
                    }
                }

                return true;
            }

            // Проверяем, есть ли у парта наследование от базового класса
            {
                // Проверяется только один уровень наследования,
                // тк это сделано, в том числе и для GetNakedPartTypesByModelType,
                // если появится такая необходимость, нужно это будет доработать
                return partTypes
                    .SelectMany(x => x.GetInterfaces())
                    .All(x => !IsContractType(x));
            }
        }

        private Dictionary<Type, HashSet<Type>> GetNakedPartTypesByModelType(IEnumerable<Type> modelTypes)
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();

            var contractType = typeof(IDocumentPart);

            var activeTypes = assemblies
                             .SelectMany(x => x.GetTypes())
                             .Where(x => x.GetInterfaces().Contains(contractType))
                             .Where(x => x.IsAbstract == false)
                             .ToList();

            var result = modelTypes.ToDictionary(x => x, x => new HashSet<Type>());

            foreach(var partType in activeTypes)
            {
                // Generic part classes are skipped. A non-generic part needs exactly one
                // IDocumentPart<> interface, and its model type must be a key in result; otherwise
                // Single or the indexer throws.
                if(partType.IsGenericType == false)
                {
                    var modelTypeInParts = partType.GetInterfaces()
                                                  .Where(x => x.IsGenericType)
                                                  .Single(x => x.GetGenericTypeDefinition() == typeof(IDocumentPart<>))
                                                  .GetGenericArguments()[0];

                    var partTypeClosure = partType;

                    result[modelTypeInParts].Add(partTypeClosure);
                    
                    continue;
                }
            }

            // Build table of type with base part
            foreach(var basePartTypes in result.Values)
            {
                var typesToRemove = new List<Type>();

                // Remove base parts, if derived part exists.
                foreach(var partType in basePartTypes)
                {
                    foreach(var anotherPartType in basePartTypes)
                    {
                        // Example: parts P and Q : P for the same model leave only Q. Removals are
                        // collected first because a HashSet cannot change while it is being
                        // enumerated.
                        if(partType == anotherPartType || !partType.IsSubclassOf(anotherPartType))
                            continue;

                        typesToRemove.Add(anotherPartType);
                    }
                }

                basePartTypes.RemoveRange(typesToRemove);
            }

            return result;
        }

        private List<Type> GetModelTypesAndBaseTypes(IEnumerable<Type> modelTypes)
        {
            IEnumerable<Type> GetSelfAndBaseTypes(Type modelType)
            {
                // Document yields itself. Any other type yields itself and each base type below
                // Document, so C : B : Document gives C and B. A type outside the Document
                // hierarchy walks up to object.
                if(modelType == typeof(Document))
                {
                    yield return modelType;
                }

                while(modelType != null && modelType != typeof(Document))
                {
                    yield return modelType;
                    modelType = modelType.BaseType;
                }
            }

            // Document has to end up in this list, because GetPartTypesByModelType indexes the map
            // by typeof(Document) and would throw without it.
            var result = modelTypes.SelectMany(GetSelfAndBaseTypes)
                                   .Union(typeof(Document))
                                   .Distinct()
                                   .ToList();

            return result;
        }
    }
}
