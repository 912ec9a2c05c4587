/*
 * Hosts the app in memory and connects a SignalR client. Face records are then published through
 * the distributed event bus, and the test checks which of them reach the client. It expects a
 * record only when its device is followed and the record is recent.
 */
using System.Threading.Channels;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.EventBus.Distributed;
using Xunit;
using Zalvotia.Ics.Face.Records.Etos;

public class FaceHubTests
{
    [Fact]
    public async Task Pushes_recent_records_to_the_followers_of_their_device()
    {
        using var factory = new WebApplicationFactory<Program>();
        var bus = factory.Services.GetRequiredService<IDistributedEventBus>();
        var connection = new HubConnectionBuilder().WithUrl(new Uri(factory.Server.BaseAddress, "ics-hubs/face"), o =>
        {
            // Long polling uses plain HTTP requests, which the in-memory handler below can carry.
            o.Transports = HttpTransportType.LongPolling;
            o.HttpMessageHandlerFactory = _ => factory.Server.CreateHandler();
        }).Build();
        // The channel queues pushes in arrival order, so Next always reads the oldest push not yet
        // read.
        var received = Channel.CreateUnbounded<FaceRecordEto>();
        connection.On<FaceRecordEto>("ReceiveFaceRecord", r => received.Writer.TryWrite(r));
        Task Publish(string deviceNo, int age) =>
            bus.PublishAsync(new FaceRecordEto { DeviceNo = deviceNo, RecordTime = DateTime.Now.AddSeconds(-age) });
        // Waits at most ten seconds for a push and returns its device number; a timeout throws and
        // fails the test.
        async Task<string> Next() => (await received.Reader.ReadAsync().AsTask().WaitAsync(TimeSpan.FromSeconds(10))).DeviceNo;
        await connection.StartAsync();

        await connection.InvokeAsync("Register", new[] { "D1", "D2" });
        // D1 is followed but 31 seconds old, and D9 is not followed; reading D2 first shows that
        // neither of them was pushed.
        await Publish("D1", 31);
        await Publish("D9", 0);
        await Publish("D2", 0);
        Assert.Equal("D2", await Next());

        await connection.InvokeAsync("Registers", "D3,D4");
        await connection.InvokeAsync("Heartbeat", "D4");
        // D1 was followed before, so D4 arriving first shows the comma list replaced the earlier
        // devices.
        await Publish("D1", 0);
        await Publish("D4", 0);
        Assert.Equal("D4", await Next());
    }
}
