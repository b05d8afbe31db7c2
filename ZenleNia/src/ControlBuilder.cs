/*
 * Collects control descriptors for a model type and stamps each with a dotted, lower-camel field
 * path taken from a property lambda. Each Add method computes the path at once and appends the
 * control in call order, then returns the builder for chaining. UseRoot sets a prefix that
 * GetFieldPath prepends, so it affects only controls added after the call.
 */
using System.Linq.Expressions;
using System.Text;
using ZenleNia.Autocomplete;
using ZenleNia.Extensions;
using ZenleNia.Toggle;

namespace ZenleNia;

public class ControlBuilder<TModel>
{
    internal readonly List<ControlDTO> Controls = new List<ControlDTO>();

    public ControlBuilder<TModel> AddToggle(
        Expression<Func<TModel, bool>> propertyExpression,
        ToggleControlDTO control
    )
    {
        control.FieldName = GetFieldPath(propertyExpression);
        Controls.Add(control);

        return this;
    }

    public ControlBuilder<TModel> AddTextField(
        Expression<Func<TModel, string>> propertyExpression,
        TextFieldControlDTO control
    )
    {
        control.FieldName = GetFieldPath(propertyExpression);
        Controls.Add(control);

        return this;
    }

    public ControlBuilder<TModel> AddDropdown<TValue>(
        Expression<Func<TModel, TValue>> propertyExpression,
        DropdownControlDTO control)
    {
        control.FieldName = GetFieldPath(propertyExpression);
        Controls.Add(control);
        return this;
    }

    public ControlBuilder<TModel> AddSingleAutocomplete<TProperty, TAutocomplete>(
        Expression<Func<TModel, TProperty>> propertyExpression,
        ValueAutocompleteControlDTO<TAutocomplete> control)
        where TAutocomplete : new()
    {
        control.FieldName = GetFieldPath(propertyExpression);
        Controls.Add(control);
        return this;
    }

    public ControlBuilder<TModel> AddMultiAutocomplete<TProperty, TAutocomplete>(
        Expression<Func<TModel, TProperty>> propertyExpression,
        MultiValueAutocompleteControlDTO<TAutocomplete> control)
        where TAutocomplete : new()
    {
        control.FieldName = GetFieldPath(propertyExpression);
        Controls.Add(control);
        return this;
    }

    /// <summary>
    /// Returns the builder's own list rather than a copy, so later Add calls still change it.
    /// </summary>
    public List<ControlDTO> Build() => Controls;

    /// <summary>
    /// Ends with a dot when set, e.g. "order."; when empty, paths start at the model.
    /// </summary>
    string rootPath = string.Empty;

    public ControlBuilder<TModel> UseRoot<TRoot>(
        Expression<Func<TRoot, TModel>> propertyExpression
    )
    {
        // This goes through GetFieldPath, so any root already set is prefixed too, and a second
        // UseRoot nests under the first.
        var parentPath = GetFieldPath(propertyExpression) + ".";
        rootPath = parentPath;
        return this;
    }

    /// <summary>
    /// Walks outward from the last member: for x =&gt; x.Address.City it inserts "city", then
    /// "address.", giving "address.city", or "order.address.city" under the root "order.".
    /// </summary>
    private string GetFieldPath<T, TProp>(
        Expression<Func<T, TProp>> expr
    )
    {
        var me = GetMemberExpression(expr.Body);
        if (me == null)
            throw new ArgumentException("Expression must be a member access expression");

        var sb = new StringBuilder();

        while (me != null)
        {
            if (sb.Length > 0) sb.Insert(0, ".");

            sb.Insert(0, me.Member.Name.Decapitalize());
            // The loop stops at the lambda parameter, which is not a MemberExpression.
            me = me.Expression as MemberExpression;
        }

        sb.Insert(0, rootPath);

        return sb.ToString();
    }

    private MemberExpression GetMemberExpression(Expression expression)
    {
        if (expression is MemberExpression m)
        {
            return m;
        }

        // Unwraps the Convert node that C# adds when a value-type property is read as another
        // type, e.g. a bool property read as object.
        if (expression is UnaryExpression u && u.NodeType == ExpressionType.Convert)
        {
            return u.Operand as MemberExpression;
        }

        return null;
    }
}
