/*
 * Catches exceptions that escape the rest of the request pipeline and turns the recognised ones
 * into plain-text HTTP error responses. Invoke awaits the next delegate, unwraps a single-item
 * AggregateException and hands the result to TryHandleExceptionAsync, which runs a fixed sequence
 * of type checks and SQL error-number tests. A match sets the status code and an optional body
 * through SetErrorResponse and returns true. No match returns false, and Invoke then rethrows. The
 * first matching check wins, so the order of the checks decides the outcome where types overlap.
 */
using Demands.Printing;
using Demands.Services.Exceptions;
using Demands.Services.Public.Exceptions;
using Microsoft.AspNetCore.Http;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace Demands.Web.Common
{
    public class ErrorResponseMiddleware
    {
        private readonly RequestDelegate _next;
        private readonly ILogger<ErrorResponseMiddleware> _logger;

        public ErrorResponseMiddleware(
            RequestDelegate next,
            ILogger<ErrorResponseMiddleware> logger)
        {
            _next = next;
            _logger = logger;
        }

        public async Task Invoke(HttpContext context)
        {
            try
            {
                await _next(context);
            }
            catch (Exception ex)
            {
                // An aggregate holding exactly one inner exception is replaced by that exception,
                // so the type checks see the real error. An aggregate with none or several inner
                // exceptions is tested as itself.
                var innerEx = ex is AggregateException { InnerExceptions: { Count: 1 } } 
                    ? ((AggregateException)ex).InnerExceptions[0]
                    : ex;
                if (!await TryHandleExceptionAsync(context, innerEx))
                {
                    // The bare throw rethrows the original exception with its stack trace, not the
                    // unwrapped inner one.
                    throw;
                }
            }
        }


        /// <summary>
        /// Any SqlError whose Number is in this set turns a SqlException into a 409 Conflict with
        /// no body.
        /// </summary>
        private static readonly int[] ConflictSqlErrorCodes =
        {
            53,
            1205,
            -2,
            121
        };

        /// <summary> Предотвращает наслоение исключений. </summary>
        private async Task<bool> TryHandleExceptionAsync(HttpContext context, Exception thrownException)
        {
            if (thrownException is ValidationException)
            {
                await SetErrorResponse(context, System.Net.HttpStatusCode.BadRequest, thrownException.Message, LogLevel.Information);
                return true;
            }

            if (thrownException is EntityNotFoundException)
            {
                await SetErrorResponse(context, System.Net.HttpStatusCode.Gone, thrownException.Message, LogLevel.Information);
                return true;
            }

            if (thrownException is LackPermissionException)
            {
                await SetErrorResponse(context, System.Net.HttpStatusCode.Forbidden, thrownException.Message, LogLevel.Information);
                return true;
            }

            // A 409 with a null message writes no body and logs nothing, because SetErrorResponse
            // skips both for blank text.
            if (thrownException is DbUpdateConcurrencyException)
            {
                await SetErrorResponse(context, System.Net.HttpStatusCode.Conflict, null, LogLevel.Information);
                return true;
            }

            if (thrownException is InvalidOrgStructureException)
            {
                // This case is logged twice, at Error level here and at Information inside
                // SetErrorResponse, and the answer is 424 Failed Dependency.
                _logger.LogError("InvalidOrgStructureException was thrown. " + thrownException.Message);
                await SetErrorResponse(context, System.Net.HttpStatusCode.FailedDependency, thrownException.Message, LogLevel.Information);
                return true;
            }

            // TaskCanceledException derives from OperationCanceledException, so it lands here with
            // an empty 400 before the later branch that writes a message.
            if (thrownException is TaskCanceledException)
            {
                await SetErrorResponse(context, System.Net.HttpStatusCode.BadRequest, null, LogLevel.Information);
                return true;
            }

            if (thrownException is Demands.Common.DemandsUnauthorizedException)
            {
                // The auth-token cookie is deleted on the response before the 401 is written.
                context.Response.Cookies.Delete("solo_authToken");

                await SetErrorResponse(context, System.Net.HttpStatusCode.Unauthorized, thrownException.Message, LogLevel.Information);
                return true;
            }

            if (thrownException is ForbiddenException)
            {
                await SetErrorResponse(context, System.Net.HttpStatusCode.Forbidden, thrownException.Message, LogLevel.Warning);
                return true;
            }

            // Отмены Sql-запросов пользователем, приходят в виде невнятных Exception, Result не закрыт(
            if (thrownException is InvalidOperationException
                && thrownException.Source == "Microsoft.Data.SqlClient"
                && thrownException.Message == "Operation cancelled by user.")
            {
                // Matching needs exact equality of both Source and Message; any other
                // InvalidOperationException goes on to the later checks.
                await SetErrorResponse(context, System.Net.HttpStatusCode.BadRequest, null, LogLevel.Information);
                return true;
            }

            if (thrownException is SqlException sqlException)
            {
                // Errors are scanned in order and the first match decides: a number in
                // ConflictSqlErrorCodes gives 409, and a user-cancel pattern gives 400. With no
                // matching error, the SqlException continues to the later checks.
                foreach (var error in sqlException.Errors.Cast<SqlError>())
                {
                    if (ConflictSqlErrorCodes.Contains(error.Number))
                    {
                        await SetErrorResponse(context, System.Net.HttpStatusCode.Conflict, null, LogLevel.Information);
                        return true;
                    }

                    if (IsCancelledByUser(error))
                    {
                        await SetErrorResponse(context, System.Net.HttpStatusCode.BadRequest, null, LogLevel.Information);
                        return true;
                    }
                }
            }

            if (thrownException is UnprocessableEntityException)
            {
                await SetErrorResponse(context,
                    System.Net.HttpStatusCode.UnprocessableEntity, thrownException.Message, LogLevel.Information);
                // Logged at Error after the response is written, on top of the Information entry
                // that SetErrorResponse makes.
                _logger.LogError("{Exception} was thrown. {Message}", nameof(UnprocessableEntityException), thrownException.Message);
                return true;
            }

            if (thrownException is OperationCanceledException)
            {
                // No level is passed, so the message is logged at the default Information level.
                await SetErrorResponse(context,
                    System.Net.HttpStatusCode.BadRequest, "Operation cancelled by user.");
                return true;
            }

            if (thrownException is NotFoundException)
            {
                await SetErrorResponse(context,
                    System.Net.HttpStatusCode.NotFound, thrownException.Message, LogLevel.Warning);
                return true;
            }

            if (thrownException is LicenseExpiredException)
            {
                await SetErrorResponse(context,
                    System.Net.HttpStatusCode.PaymentRequired, thrownException.Message, LogLevel.Information);
                return true;
            }

            if (thrownException is FileConversionException)
            {
                _logger.LogWarning("{Exception} was thrown. {Message}", nameof(FileConversionException), thrownException.Message);
                // The body is the fixed prefix, a newline, then the exception message, sent as 408
                // Request Timeout; both the warning above and an Information entry are logged.
                string customMessage = "Конвертация файла превысила временные лимиты." + $"\n{thrownException.Message}";
                await SetErrorResponse(context,
                    System.Net.HttpStatusCode.RequestTimeout, customMessage);
                return true;
            }

            if (thrownException is TeapotException)
            {
                // 418 is passed as a plain int through the int overload.
                await SetErrorResponse(context,
                    418, thrownException.Message, LogLevel.Information);
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only when Number, State and Class are 0, 0 and 11 at once.
        /// </summary>
        private static bool IsCancelledByUser(SqlError error)
        {
            // Операция отменена пользователем
            return error is { Number: 0, State: 0, Class: 11 };
        }

        private async Task SetErrorResponse(HttpContext context, System.Net.HttpStatusCode errorCode, string error = null, LogLevel logLevel = LogLevel.Information)
        {
            await SetErrorResponse(context, (int)errorCode, error, logLevel);
        }

        private async Task SetErrorResponse(HttpContext context, int errorCode, string error = null, LogLevel logLevel = LogLevel.Information)
        {
            // Status and content type are set before any body is written. ASP.NET Core throws if
            // the response has already started, and that exception escapes Invoke.
            context.Response.StatusCode = errorCode;
            context.Response.Headers.ContentType = "text/plain; charset=UTF-8";

            if (!string.IsNullOrWhiteSpace(error))
            {
                _logger.Log(logLevel, "{Error}", error);
                await context.Response.WriteAsync(error);
            }
        }
    }
}
