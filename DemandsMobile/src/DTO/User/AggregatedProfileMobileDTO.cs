/*
 * Groups several profile details under one aggregated profile, with its type, appointment,
 * sections and a landing section id.
 */
using Demands.Mobile.DTO.Employee;
using System;
using System.Collections.Generic;

namespace Demands.Mobile.DTO.User
{
    public class AggregatedProfileMobileDTO : MobileDTO
    {
        public Guid Id { get; set; }

        public ProfileType Type { get; set; }

        public bool IsAvailable { get; set; }

        public AppointmentMobileDTO Appointment { get; set; }

        public List<ProfileDetailsMobileDTO> Profiles { get; set; }

        public List<SectionMobileDTO> Sections { get; set; }

        public Guid LandingSectionId { get; set; }

        public AggregatedProfileMobileDTO()
        {
            // Starts available and with an empty section list; Profiles is not initialized and
            // stays null until set.
            IsAvailable = true;
            Sections = new List<SectionMobileDTO>();
        }
    }
}
