// Stand-ins for the SDK namespaces that WindowGame.ProcessingAndRendering.cs imports without using any of their members:
// Glu, RestApi_CS_Source, api_callback_status, RestKit_CS_Source and playnomics. A namespace only
// exists in an assembly through a type, so each holds one empty marker class and nothing else.

namespace Glu
{
	/// <summary>Marker: the game imports this namespace but calls nothing in it.</summary>
	public static class GluStandIn { }
}

namespace RestApi_CS_Source
{
	/// <summary>Marker: the game imports this namespace but calls nothing in it.</summary>
	public static class RestApiStandIn { }
}

namespace api_callback_status
{
	/// <summary>Marker: the game imports this namespace but calls nothing in it.</summary>
	public static class ApiCallbackStatusStandIn { }
}

namespace RestKit_CS_Source
{
	/// <summary>Marker: the game imports this namespace but calls nothing in it.</summary>
	public static class RestKitStandIn { }
}

namespace playnomics
{
	/// <summary>Marker: the game imports this namespace but calls nothing in it.</summary>
	public static class PlaynomicsStandIn { }
}
