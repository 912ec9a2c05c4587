/*
 * Starts a web host built from FaceSignalRModule, adds routing before the modules initialize, then
 * runs the host.
 */
using Zalvotia.Ics.Face;
using Volo.Abp;

var builder = WebApplication.CreateBuilder(args);
await builder.Services.AddApplicationAsync<FaceSignalRModule>();
var app = builder.Build();
app.UseRouting();
await app.InitializeApplicationAsync();
await app.RunAsync();
