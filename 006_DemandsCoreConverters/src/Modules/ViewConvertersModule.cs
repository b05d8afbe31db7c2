using Demands.Common;
using Demands.Core.Converters.Tablet.Activities;
using Demands.Core.Converters.Tablet.Session;
using Demands.Core.Converters.View;
using Demands.Core.Converters.View.Activities;
using Demands.Core.Converters.View.Activities.Search;
using Demands.Core.Converters.View.Commands;
using Demands.Core.Converters.View.Tabs;
using Demands.Core.Model.Access;
using Demands.Core.Model.Activities;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Events;
using Demands.Core.Model.Filters;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Session;
using Demands.Core.Model.Tab;
using Demands.Core.Model.Views;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Core.Converters.Modules
{
    public class ViewConvertersModule : IModule
    {
    }
}
