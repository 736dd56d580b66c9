/*
 * Links a device's messaging token to its application and owner.
 */
using System;

namespace GALREVAN.UserDeviceMngService.Business;

public class UserDevice
{
    public Guid ApplicationId { get; set; }
    public Guid OwnerId { get; set; }
    public string MessagingToken { get; set; }
}
