/*
 * Adds FaceResource as a localization resource to the ABP localization options while this module's
 * services are configured.
 */
using Zalvotia.Ics.Face.Localization;
using Volo.Abp.Localization;
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.Face;

public class FaceApplicationContractsModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        Configure<AbpLocalizationOptions>(options =>
        {
            options.Resources.Add<FaceResource>();
        });
    }
}
