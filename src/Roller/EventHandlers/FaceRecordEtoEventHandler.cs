/*
 * Handles FaceRecordEto distributed events by pushing each recent record, as "ReceiveFaceRecord",
 * to the SignalR group named by its DeviceNo. Only connections that registered that device number
 * receive it.
 */
using Zalvotia.Ics.Face;
using Zalvotia.Ics.Face.Records.Etos;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.EventBus;
using Volo.Abp.EventBus.Distributed;

namespace Zalvotia.Ics.Roller.EventHandlers;

public class FaceRecordEtoEventHandler : IDistributedEventHandler<FaceRecordEto>, ITransientDependency
{
    private readonly ILogger<FaceRecordEtoEventHandler> _logger;
    private readonly IHubContext<FaceHub> _hubContext;


    public FaceRecordEtoEventHandler(ILogger<FaceRecordEtoEventHandler> logger,
        IHubContext<FaceHub> hubContext)
    {
        _logger = logger;
        _hubContext = hubContext;
    }

    public Task HandleEventAsync(FaceRecordEto eventData)
    {
        _logger.LogInformation("[FaceRecordEto]");
        //30秒内的记录直接推送到客户端
        if (eventData.RecordTime.AddSeconds(30) > DateTime.Now)
        {
            return _hubContext.Clients.Group(eventData.DeviceNo).SendAsync("ReceiveFaceRecord", eventData);
        }
        return Task.CompletedTask;
    }
}
