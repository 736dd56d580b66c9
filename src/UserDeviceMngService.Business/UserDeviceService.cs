/*
 * Serves devices straight from configuration: each call rereads the UserDevices section and keeps
 * the entries that match both application and owner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;

namespace GALREVAN.UserDeviceMngService.Business;

public class UserDeviceService : IUserDeviceService
{
    private readonly IConfiguration _configuration;

    public UserDeviceService(IConfiguration configuration)
    {
        _configuration = configuration;
    }

    public Task<IEnumerable<UserDevice>> ListByOwnerAsync(Guid applicationId, Guid ownerId)
    {
        // An absent section binds to null, so the fallback gives an empty result instead.
        var userDevices = _configuration.GetSection("UserDevices").Get<List<UserDevice>>() ?? [];
        return Task.FromResult(userDevices.Where(x => x.ApplicationId == applicationId && x.OwnerId == ownerId));
    }
}
