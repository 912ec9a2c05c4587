/*
 * Lets each SignalR connection subscribe to device numbers by joining one group per device, and
 * keeps each connection's list in a static dictionary keyed by connection id so those groups can
 * be left later. Register first leaves the groups from the connection's previous list, then joins
 * the new ones and stores the new list. A disconnect leaves the groups and drops the entry.
 */
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Volo.Abp.AspNetCore.SignalR;

namespace Zalvotia.Ics.Face;

public class FaceHub : AbpHub
{
    public override async Task OnConnectedAsync()
    {
        await base.OnConnectedAsync();
    }

    public override async Task OnDisconnectedAsync(Exception? exception)
    {
        // This must run before the entry is removed below, because ClearGroupAsync reads the
        // device list from the cache.
        await ClearGroupAsync();
        _cache.TryRemove(Context.ConnectionId, out _);
        await base.OnDisconnectedAsync(exception);
    }

    /// <summary>
    /// Static so that the map is shared across calls, since SignalR creates a new hub instance for
    /// each call.
    /// </summary>
    static ConcurrentDictionary<string, string[]> _cache = new ConcurrentDictionary<string, string[]>();
    private async Task ClearGroupAsync()
    {
        _cache.TryGetValue(Context.ConnectionId, out var deviceNoArr);
        if (deviceNoArr != null && deviceNoArr.Length > 0)
        {
            foreach (string deviceNo in deviceNoArr)
            {
                await Groups.RemoveFromGroupAsync(Context.ConnectionId, deviceNo);
            }
        }
    }

    public Task Heartbeat(string deviceNo)
    {
        return Task.CompletedTask;
    }

    public async Task Register(string[] deviceNoArr)
    {
        await ClearGroupAsync();

        foreach (string deviceNo in deviceNoArr)
        {
            await Groups.AddToGroupAsync(Context.ConnectionId, deviceNo);
        }

        // The update delegate ignores the old array, so a second Register replaces the list rather
        // than merging with it.
        _cache.AddOrUpdate(Context.ConnectionId, deviceNoArr, (connectionId, oldDeviceNoArr) => { return deviceNoArr; });
    }

    public Task Registers(string deviceNoArr)
    {
        // The split is on commas only, so "A,B" registers the groups "A" and "B".
        return Register(deviceNoArr.Split(','));
    }
}
