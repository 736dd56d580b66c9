/*
 * Lists the devices registered to one owner within one application.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALREVAN.UserDeviceMngService.Business;

public interface IUserDeviceService
{
    Task<IEnumerable<UserDevice>> ListByOwnerAsync(Guid applicationId, Guid ownerId);
}
