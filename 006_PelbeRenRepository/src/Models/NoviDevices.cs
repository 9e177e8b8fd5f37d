/*
 * NoviDevices holds NoviDevice entries plus isError and Error; each device has an integer Id, SN,
 * Name, Info, a UserLoginRequired flag and an integer BehaviorNumber.
 */
using System.Collections.Generic;

namespace PelbeRen.Repository.Models
{
    public class NoviDevices
    {
        public bool isError { get; set; }
        public string Error { get; set; }
        public List<NoviDevice> DeviceItems { get; set; }
    }

    public class NoviDevice
    {
        public int Id { get; set; }
        public string SN { get; set; }
        public string Name { get; set; }
        public string Info { get; set; }
        public bool UserLoginRequired { get; set; }
        public int BehaviorNumber { get; set; }
    }
}
