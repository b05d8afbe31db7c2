using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Demands.Storage.EF.PostgreSql.Migrations
{
    /// <summary>
    /// Counters of document and registration numbers and the procedures that
    /// <c>PostgreSqlDocumentNumberDataService</c> calls (<c>CALL public.X(..., NULL)</c>: the last
    /// argument is the INOUT result). They follow the rules of the in-memory provider:
    /// a registration counter is kept per context and date; a date that has later dates after it
    /// (an archive date) may hand out numbers only up to its ceiling.
    /// </summary>
    public partial class Initial
    {
        private static void CreateNumbering(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.Sql(@"
CREATE TABLE ""DocumentNumbers"" (
    ""Prefix"" text NOT NULL,
    ""Value"" integer NOT NULL,
    CONSTRAINT ""PK_DocumentNumbers"" PRIMARY KEY (""Prefix"")
);

CREATE TABLE ""RegistrationNumbers"" (
    ""Context"" text NOT NULL,
    ""RegistrationDate"" date NOT NULL,
    ""Value"" integer NOT NULL,
    ""MaxValue"" integer NOT NULL,
    CONSTRAINT ""PK_RegistrationNumbers"" PRIMARY KEY (""Context"", ""RegistrationDate"")
);");

            // The next number of the prefix: 1 for a new prefix, then one more on each call.
            migrationBuilder.Sql(@"
CREATE PROCEDURE public.GenerateNumber(p_prefix text, INOUT numberParam integer)
LANGUAGE plpgsql
AS $$
BEGIN
    INSERT INTO ""DocumentNumbers"" AS n (""Prefix"", ""Value"")
    VALUES (p_prefix, 1)
    ON CONFLICT (""Prefix"") DO UPDATE SET ""Value"" = n.""Value"" + 1
    RETURNING n.""Value"" INTO numberParam;
END;
$$;");

            // The next registration number of the context for the date, or NULL when the date
            // cannot give one (it is an archive date at its ceiling, or a new date before a later one).
            migrationBuilder.Sql(@"
CREATE PROCEDURE public.GenerateNumberByDate(p_context text, p_reserve integer, p_date date, INOUT numberParam integer)
LANGUAGE plpgsql
AS $$
DECLARE
    before_date date;
    before_value integer;
    has_after boolean;
    current_value integer;
    current_max integer;
BEGIN
    -- One reservation of a context at a time.
    PERFORM pg_advisory_xact_lock(hashtext('RegistrationNumbers:' || p_context));

    SELECT r.""RegistrationDate"", r.""Value"" INTO before_date, before_value
    FROM ""RegistrationNumbers"" r
    WHERE r.""Context"" = p_context AND r.""RegistrationDate"" < p_date
    ORDER BY r.""RegistrationDate"" DESC
    LIMIT 1;

    has_after := EXISTS (
        SELECT 1 FROM ""RegistrationNumbers"" r
        WHERE r.""Context"" = p_context AND r.""RegistrationDate"" > p_date);

    -- At the end of the archive, numbers skipped before are added to the ceiling of the previous date.
    IF before_date IS NOT NULL AND p_reserve > 0 AND NOT has_after THEN
        UPDATE ""RegistrationNumbers""
        SET ""MaxValue"" = before_value + p_reserve
        WHERE ""Context"" = p_context AND ""RegistrationDate"" = before_date;
    END IF;

    SELECT r.""Value"", r.""MaxValue"" INTO current_value, current_max
    FROM ""RegistrationNumbers"" r
    WHERE r.""Context"" = p_context AND r.""RegistrationDate"" = p_date
    FOR UPDATE;

    IF NOT FOUND THEN
        IF has_after THEN
            -- A new date cannot be opened before a later one: the caller picks another date.
            numberParam := NULL;
            RETURN;
        END IF;

        INSERT INTO ""RegistrationNumbers"" (""Context"", ""RegistrationDate"", ""Value"", ""MaxValue"")
        VALUES (p_context, p_date, CASE WHEN before_date IS NOT NULL THEN before_value + 1 ELSE 0 END, 0)
        RETURNING ""Value"" INTO numberParam;
        RETURN;
    END IF;

    IF has_after AND current_value + 1 > current_max THEN
        numberParam := NULL;
        RETURN;
    END IF;

    UPDATE ""RegistrationNumbers""
    SET ""Value"" = ""Value"" + 1,
        ""MaxValue"" = CASE WHEN has_after THEN ""MaxValue"" ELSE ""MaxValue"" + 1 END
    WHERE ""Context"" = p_context AND ""RegistrationDate"" = p_date
    RETURNING ""Value"" INTO numberParam;
END;
$$;");

            // The last registration number given for the context on the date; NULL when none was.
            migrationBuilder.Sql(@"
CREATE PROCEDURE public.GetLastNumberByDate(p_context text, p_date date, INOUT numberParam integer)
LANGUAGE plpgsql
AS $$
BEGIN
    SELECT r.""Value"" INTO numberParam
    FROM ""RegistrationNumbers"" r
    WHERE r.""Context"" = p_context AND r.""RegistrationDate"" = p_date;
END;
$$;");

            // Sets the ceiling of the context on the date (a new date starts at 0) and answers it.
            migrationBuilder.Sql(@"
CREATE PROCEDURE public.SetNumberByContext(p_context text, p_max integer, p_date date, INOUT numberParam integer)
LANGUAGE plpgsql
AS $$
BEGIN
    PERFORM pg_advisory_xact_lock(hashtext('RegistrationNumbers:' || p_context));

    INSERT INTO ""RegistrationNumbers"" AS r (""Context"", ""RegistrationDate"", ""Value"", ""MaxValue"")
    VALUES (p_context, p_date, 0, p_max)
    ON CONFLICT (""Context"", ""RegistrationDate"") DO UPDATE SET ""MaxValue"" = EXCLUDED.""MaxValue""
    RETURNING r.""MaxValue"" INTO numberParam;
END;
$$;");
        }

        private static void DropNumbering(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.Sql(@"
DROP PROCEDURE IF EXISTS public.SetNumberByContext(text, integer, date, integer);
DROP PROCEDURE IF EXISTS public.GetLastNumberByDate(text, date, integer);
DROP PROCEDURE IF EXISTS public.GenerateNumberByDate(text, integer, date, integer);
DROP PROCEDURE IF EXISTS public.GenerateNumber(text, integer);
DROP TABLE IF EXISTS ""RegistrationNumbers"";
DROP TABLE IF EXISTS ""DocumentNumbers"";");
        }
    }
}
