// Stand-in for Cyriren.SearchEngine: where the PostgreSQL provider keeps an index: a plain table of
// the database its connection string names, one row per document (the document as the index
// converted it, in JSON).
using System.Text.Json;
using Npgsql;

namespace Cyriren.SearchEngine;

internal sealed class PostgreSqlIndexTable
{
    private readonly string _connectionString;
    private readonly string _index;

    /// <param name="index">The index's name and version; one table holds the rows of every index.</param>
    public PostgreSqlIndexTable(string connectionString, string index)
    {
        _connectionString = connectionString;
        _index = index;
    }

    /// <summary>Makes the table when the database has none; the index's documents in the order they were first put.</summary>
    public List<IndexedDocument> Load()
    {
        using var connection = new NpgsqlConnection(_connectionString);
        connection.Open();
        using (var create = new NpgsqlCommand(
            "CREATE TABLE IF NOT EXISTS search_index_documents (number bigserial, index_name text NOT NULL, " +
            "document_id uuid NOT NULL, document text NOT NULL, PRIMARY KEY (index_name, document_id))", connection))
        {
            create.ExecuteNonQuery();
        }

        using var select = new NpgsqlCommand("SELECT document FROM search_index_documents WHERE index_name = @index ORDER BY number", connection);
        select.Parameters.AddWithValue("index", _index);
        using var reader = select.ExecuteReader();
        var documents = new List<IndexedDocument>();
        while (reader.Read())
        {
            var row = JsonSerializer.Deserialize<Row>(reader.GetString(0));
            documents.Add(new IndexedDocument(row.Id, row.Holders, row.Tokens));
        }

        return documents;
    }

    /// <summary>Adds the documents or replaces the rows with their ids, all or none.</summary>
    public async Task Save(IReadOnlyList<IndexedDocument> documents)
    {
        await using var connection = new NpgsqlConnection(_connectionString);
        await connection.OpenAsync();
        await using var transaction = await connection.BeginTransactionAsync();
        foreach (var document in documents)
        {
            await using var upsert = new NpgsqlCommand(
                "INSERT INTO search_index_documents (index_name, document_id, document) VALUES (@index, @id, @document) " +
                "ON CONFLICT (index_name, document_id) DO UPDATE SET document = excluded.document", connection, transaction);
            upsert.Parameters.AddWithValue("index", _index);
            upsert.Parameters.AddWithValue("id", document.Id);
            var row = new Row(document.Id, document.HasHolders ? document.Holders.ToArray() : null, document.Tokens.ToList());
            upsert.Parameters.AddWithValue("document", JsonSerializer.Serialize(row));
            await upsert.ExecuteNonQueryAsync();
        }

        await transaction.CommitAsync();
    }

    public async Task Delete(Guid documentId)
    {
        await using var connection = new NpgsqlConnection(_connectionString);
        await connection.OpenAsync();
        await using var delete = new NpgsqlCommand("DELETE FROM search_index_documents WHERE index_name = @index AND document_id = @id", connection);
        delete.Parameters.AddWithValue("index", _index);
        delete.Parameters.AddWithValue("id", documentId);
        await delete.ExecuteNonQueryAsync();
    }

    /// <summary>A stored document: null holders when its definition names none.</summary>
    private sealed record Row(Guid Id, Guid[] Holders, List<TokenValue> Tokens);
}
