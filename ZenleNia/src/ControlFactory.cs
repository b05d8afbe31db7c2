/*
 * Entry point that starts a fresh, empty control builder for a model.
 */
namespace ZenleNia;

public static class ControlFactory
{
    public static ControlBuilder<TModel> Build<TModel>() => new ControlBuilder<TModel>();
}
