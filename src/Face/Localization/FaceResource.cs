/*
 * Empty class whose type serves as the key of the Face localization resource.
 */
namespace Zalvotia.Ics.Face.Localization;

public class FaceResource
{
}
