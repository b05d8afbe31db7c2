namespace Demands.Services;

public interface IWorkCalendarService
{
    bool IsExtraRestDay(DateTime date);

    bool IsRestOrExtraRestDay(DateTime date);

    bool IsShortTimeWorkDay(DateTime date);
}
