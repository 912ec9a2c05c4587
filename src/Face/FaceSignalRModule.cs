/*
 * ABP module that wires up the Face SignalR endpoint. Before services are configured, it adds this
 * assembly as an MVC application part. It then makes the FaceResource localization fall back to
 * the AbpUi resource texts. After the application has initialized, it maps FaceHub at
 * /ics-hubs/face.
 */
using Zalvotia.Ics.Face;
using Zalvotia.Ics.Face.Localization;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using System;
using Volo.Abp;
using Volo.Abp.AspNetCore.Mvc;
using Volo.Abp.AspNetCore.SignalR;
using Volo.Abp.Localization;
using Volo.Abp.Modularity;
using Volo.Abp.Threading;

namespace Zalvotia.Ics.Face;

[DependsOn(
    typeof(FaceApplicationContractsModule),
    typeof(AbpAspNetCoreMvcModule))]
[DependsOn(typeof(AbpAspNetCoreSignalRModule))]
public class FaceSignalRModule : AbpModule
{
    public override void PreConfigureServices(ServiceConfigurationContext context)
    {
        PreConfigure<IMvcBuilder>(mvcBuilder =>
        {
            // The IfNotExists form avoids adding the same assembly twice when another module has
            // already added it.
            mvcBuilder.AddApplicationPartIfNotExists(typeof(FaceSignalRModule).Assembly);
        });
    }

    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        Configure<AbpLocalizationOptions>(options =>
        {
            options.Resources
                .Get<FaceResource>()
                .AddBaseTypes(
                    typeof(global::Localization.Resources.AbpUi.AbpUiResource)
                );
        });
    }

    /// <summary>
    /// Mapping happens in the post-initialization step, after every module's regular initialization
    /// has run.
    /// </summary>
    public override void OnPostApplicationInitialization(ApplicationInitializationContext context)
    {
        var app = context.GetApplicationBuilder();

        //signalr related
        app.UseConfiguredEndpoints(endpoints =>
        {
            endpoints.MapHub<FaceHub>("/ics-hubs/face", options =>
            {
                // A long-polling request with no messages is answered after at most 30 seconds,
                // and the client then starts a new poll.
                options.LongPolling.PollTimeout = TimeSpan.FromSeconds(30);
            });
        });
    }
}
