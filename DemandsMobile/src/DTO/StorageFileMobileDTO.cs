/*
 * Holds a file id, name and byte body; not a MobileDTO.
 */
using System;

namespace Demands.Mobile.DTO
{
    public class StorageFileMobileDTO
    {
        public Guid Id { get; set; }

        public string FileName { get; set; }

        public byte[] FileBody { get; set; }
    }
}
