/*
 * Keeps an in-memory, thread-safe set of catalog models, found by Id or by ModelId, and maps each
 * unique trait string to the Id that owns it. The constructor takes the function that yields a
 * model's traits, and every operation calls it again rather than storing trait lists. AddOrReplace
 * keeps the trait map in step with the model indexes, IsDuplicate reads that map to find another
 * model already holding a trait, and Delete removes entries from all three maps.
 */
using System.Collections.Concurrent;
using Demands.Application;
using Demands.Core.Model;

namespace Demands.Infrastructure.Mdm;

public class ActualCache<TCatalogModel> where TCatalogModel : ICatalogModel
{
    /// <summary>
    /// Returns the traits in a fixed order; AddOrReplace compares old and new traits by position,
    /// so the order and count must stay stable for a given model.
    /// </summary>
    private Func<TCatalogModel, IEnumerable<string>> getUniqueTraits;

    private readonly ConcurrentDictionary<Guid, TCatalogModel> _models;
    private readonly ConcurrentDictionary<Guid, TCatalogModel> _modelsByModelId;
    private readonly ConcurrentDictionary<string, Guid> _uniqueTraitMap;

    public ActualCache(Func<TCatalogModel, IEnumerable<string>> getUniqueTraits)
    {
        this.getUniqueTraits = getUniqueTraits;
        _models = new();
        _modelsByModelId = new();
        _uniqueTraitMap = new();

        // Local wall-clock time when this cache instance was created.
        InitTime = DateTime.Now;
    }

    public DateTime InitTime { get; }

    public TCatalogModel? Get(Guid id)
    {
        // Tries the Id index first, then the ModelId index, so either identifier finds the model.
        return _models.GetValueOrDefault(id) ?? _modelsByModelId.GetValueOrDefault(id);
    }

    /// <summary>
    /// Example: a value with Id A and traits ["x","y"], where "y" is mapped to B, sets original to
    /// B's model and returns true. If the first mapped trait belongs to A itself, original is set
    /// but the result is false.
    /// </summary>
    public bool IsDuplicate(TCatalogModel value, out TCatalogModel? original)
    {
        original = default(TCatalogModel?);
        var key = getUniqueTraits(value).FirstOrDefault(x => _uniqueTraitMap.ContainsKey(x));
        if (key != null)
        {
            var id = _uniqueTraitMap[key];
            original = _models[id];
            if (value.Id != id)
                return true;
        }

        return false;
    }

    public void AddOrReplace(TCatalogModel value)
    {
        // Storing a value equal to the one already held changes nothing, so the trait work is
        // skipped.
        if (_models.TryGetValue(value.Id, out var previousValue) && value.Equals(previousValue))
            return;

        _models[value.Id] = value;
        if(value.ModelId is not null)
            _modelsByModelId[value.ModelId.Value] = value;
        
        var newKeys = getUniqueTraits(value).ToList();
        // A new model gets a list of nulls of matching length, so every one of its traits is
        // simply mapped to its Id.
        var previousKeys = previousValue == null
            ? Enumerable.Repeat<string?>(null, newKeys.Count).ToList()
            : getUniqueTraits(previousValue).ToList();
        if (newKeys.Count != previousKeys.Count)
            throw new InvalidOperationException();
        
        // Example: old traits ["a","b"], new ["a","c"]: "a" is unchanged, "b" is removed and "c"
        // maps to the Id.
        for (var i = 0; i < newKeys.Count; i++)
            AddOrReplaceUniqueTrait(newKeys[i], previousKeys[i]);

        void AddOrReplaceUniqueTrait(string newUniqueTrait, string? existingUniqueTrait)
        {
            if (existingUniqueTrait == null)
            {
                _uniqueTraitMap[newUniqueTrait] = value.Id;
                return;
            }

            if (newUniqueTrait != existingUniqueTrait)
            {
                _uniqueTraitMap.TryRemove(existingUniqueTrait, out var _);
                _uniqueTraitMap[newUniqueTrait] = value.Id;
            }
        }
    }

    public bool Delete(Guid id)
    {
        // Accepts either an Id or a ModelId, as Get does.
        var value = _models.GetValueOrDefault(id) ?? _modelsByModelId.GetValueOrDefault(id);
        if (value is null)
            return false;

        var isOk = false;

        // The key-value overload removes an entry only while it still holds this exact value; the
        // result is true if either model index lost an entry, and trait removals do not affect it.
        isOk |= _models.TryRemove(new(value.Id, value));
        if(value.ModelId is not null)
            isOk |= _modelsByModelId.TryRemove(new(value.ModelId.Value, value));
        var keys = getUniqueTraits(value).Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x).ToList();
        foreach (var key in keys)
            _uniqueTraitMap.TryRemove(new(key, value.Id));

        return isOk;
    }
}
