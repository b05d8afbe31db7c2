/*
 * Supplies the table that maps document field names to their converter instances.
 */
using System;
using Demands.Application;
using System.Collections.Generic;
using Demands.Core;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Contractors;
using Demands.Core.Converters.Public.DocumentFields;


namespace Demands.Core.Converters.DocumentFields
{
    public class DocumentFieldConverterProvider : IDocumentFieldConverterProvider
    {
        public Guid? DocumentTypeId => null;

        public Dictionary<string, IDocumentFieldConverter> Get()
        {
            // A new dictionary and new converter instances are built on each call. Keys must be
            // unique, because the initializer calls Add, which throws on a duplicate key.
            return new Dictionary<string, IDocumentFieldConverter>()
            {
                { "multicastAnnouncementImportant", new BooleanDocumentFieldConverter() },
                { "multicastAnnouncementReceivers", new OrgUnitListDocumentFieldConverter() },
                { "multicastAnnouncementReceiversAppointments", new AppointmentListDocumentFieldConverter() },
                { "sendToAll", new BooleanDocumentFieldConverter(false, true) },
                { "taskResponsibles", new TaskResponsibleListDocumentFieldConverter() },
                { "taskAutoImplement", new BooleanDocumentFieldConverter() },
                { "referenceDocumentText", new StringDocumentFieldConverter() },
            };
        }
    }
}
