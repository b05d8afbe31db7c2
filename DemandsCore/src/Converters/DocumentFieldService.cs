/*
 * Converts a document's custom fields between domain values and data, view, mobile and API DTO
 * forms, choosing a converter for each field key. At construction it reads every injected
 * provider. Providers without a document type id go into one shared lookup, and providers with an
 * id each get their own lookup. Each conversion walks the input pairs and finds the converter
 * through SafeGetConverter. All methods except the data ones skip fields whose converter disables
 * that channel. Unknown keys throw ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Core.Converters;

using Application;

public sealed class DocumentFieldService 
	: IDocumentFieldService
	, IDocumentFieldMobileService
{

	readonly IReadOnlyDictionary<string, IDocumentFieldConverter> _sharedConverters;
	readonly IReadOnlyDictionary<Guid, IReadOnlyDictionary<string, IDocumentFieldConverter>> _convertersByDocumentTypeId;

	public DocumentFieldService(
		IEnumerable<IDocumentFieldConverterProvider> documentFieldConverterProvide)
	{
		var providers = documentFieldConverterProvide.ToList();

		// Keys compare case-insensitively. If two shared providers return the same key,
		// ToDictionary throws during construction.
		_sharedConverters = providers
			.Where(x => !x.DocumentTypeId.HasValue)
			.SelectMany(x => x.Get())
			.ToDictionary(x => x.Key, x => x.Value, StringComparer.OrdinalIgnoreCase);

		// Each typed provider gets its own case-insensitive copy of its converters. Two providers
		// with the same document type id throw during construction.
		_convertersByDocumentTypeId = providers
			.Where(x => x.DocumentTypeId.HasValue)
			.ToDictionary(x => x.DocumentTypeId!.Value, x => (IReadOnlyDictionary<string, IDocumentFieldConverter>)new Dictionary<string, IDocumentFieldConverter>(x.Get(), StringComparer.OrdinalIgnoreCase));
	}

	/// <summary>
	/// No channel flag is checked here, so every input key must have a converter.
	/// </summary>
	public Dictionary<string, string> ConvertToDataDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string, object>> customFields)
		=> customFields.ToDictionary(
			x => x.Key,
			x => SafeGetConverter(documentTypeId, x.Key).ToDataDTO(x.Value)!);

	/// <summary>
	/// "orderDate" is removed before any lookup, so it needs no converter. This comparison is
	/// case-sensitive, unlike the converter lookup.
	/// </summary>
	public Dictionary<string, object> ConvertFromDataDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string, string>> customFields)
		=> customFields.Where(x => x.Key != "orderDate").ToDictionary(
			x => x.Key,
			x => SafeGetConverter(documentTypeId, x.Key).FromDataDTO(x.Value));

	public Dictionary<string, object> ConvertToViewDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string, object>> customFields)
	{
		var result = new Dictionary<string, object>();

		foreach (var (key, val) in customFields)
		{
			var converter = SafeGetConverter(documentTypeId, key);

			// Disabled fields are dropped from the result, not copied through unchanged. A
			// duplicate key in the input makes Add throw.
			if (converter.DisableViewConvert == true) continue;

			result.Add(key, converter.ToViewDTO(val));
		}

		return result;
	}

	public Dictionary<string, object> ConvertToMobileDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string, object>> customFields)
	{
		var result = new Dictionary<string, object>();

		foreach (var (key, val) in customFields)
		{
			// A converter that lacks the mobile interface, or has mobile conversion disabled,
			// drops the field silently. A missing converter still throws.
			if (SafeGetConverter(documentTypeId, key) is not IDocumentFieldMobileConverter converter || converter.DisableMobileConvert == true) continue;

			result.Add(key, converter.ToMobileDTO(val));
		}

		return result;
	}
	public Dictionary<string, object> ConvertFromMobileDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string, object>> customFields)
	{
		var result = new Dictionary<string, object>();

		foreach (var (key, val) in customFields)
		{
			if (SafeGetConverter(documentTypeId, key) is not IDocumentFieldMobileConverter converter || converter.DisableMobileConvert == true) continue;

			result.Add(key, converter.FromMobileDTO(val));
		}

		return result;
	}

	public Dictionary<string, object> ConvertFromViewDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string, object>> customFields)
	{
		var result = new Dictionary<string, object>();

		foreach (var (key, val) in customFields)
		{
			var converter = SafeGetConverter(documentTypeId, key);

			if (converter.DisableViewConvert == true) continue;

			result.Add(key, converter.FromViewDTO(val));
		}

		return result;
	}

	public Dictionary<string, object> ConvertToApiDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string, object>> fields)
	{
		var result = new Dictionary<string, object>();

		foreach (var (key, val) in fields)
		{
			var converter = SafeGetConverter(documentTypeId, key);
			if (converter.DisableApiConvert == true) continue;
			result.Add(key, converter.ToApiDTO(val));
		}

		return result;
	}

	public Dictionary<string, object> ConvertFromApiDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string, object>> fieldsDTO)
	{
		var result = new Dictionary<string, object>();

		foreach (var (key, val) in fieldsDTO)
		{
			var converter = SafeGetConverter(documentTypeId, key);
			if (converter.DisableApiConvert == true) continue;

			result.Add(key, converter.FromApiDTO(val));
		}

		return result;
	}

	/// <summary>
	/// Unlike the conversion methods, this returns null for an unknown field instead of throwing.
	/// It also returns null when view conversion is disabled.
	/// </summary>
	public Type GetViewDTOType(Guid documentTypeId, string fieldName)
	{
		var converter = GetConverter(documentTypeId, fieldName);

		return converter?.DisableViewConvert != true 
			? converter?.ViewDTOType 
			: null;
	}

	/// <summary>
	/// The exception's parameter name is the missing field key.
	/// </summary>
	IDocumentFieldConverter SafeGetConverter(Guid documentTypeId, string key) 
		=> GetConverter(documentTypeId, key) 
		?? throw new ArgumentOutOfRangeException(key);

	/// <summary>
	/// A document type with its own converter set searches only that set; shared converters are not
	/// a fallback. For example, if type A defines only "x", asking for "y" under A returns null
	/// even when the shared set has "y".
	/// </summary>
	IDocumentFieldConverter? GetConverter(Guid documentTypeId, string key) 
		=> (_convertersByDocumentTypeId.GetValueOrDefault(documentTypeId)
		?? _sharedConverters)
		   .GetValueOrDefault(key);
}
