/// <summary>
/// Collects the fully qualified Java class names and SDK method names used by the analytics
/// wrappers. The event wrappers in HAModel, HACaller and HAHelper write the same literals directly
/// instead of reading these constants, so changing a value here does not change what they construct
/// or call, and both must be kept in step. Values ending in Mapping, and PageViewStatus, name Java
/// enums whose constants are resolved by name through HAHelper.GetEnumObj. The other class names
/// are instantiated with constructor arguments.
/// </summary>
public class AJClassName
{
	public const string EGPViewEventStr = "com.galvorio.himovie.vrsdk.hvi.monitor.type.egpview.EGPViewEvent";

	public const string PageViewStatus = "com.galvorio.himovie.vrsdk.hvi.monitor.type.PageViewStatus";

	public const string PlayDetailEvent = "com.galvorio.himovie.vrsdk.hvi.monitor.type.playdetail.PlayDetailEvent";

	public const string AlbumViewEvent = "com.galvorio.himovie.vrsdk.hvi.monitor.type.albumview.AlbumViewEvent";

	public const string FilterViewEvent = "com.galvorio.himovie.vrsdk.hvi.monitor.type.filterview.FilterViewEvent";

	public const string ColumnVodViewEvent = "com.galvorio.himovie.vrsdk.hvi.monitor.type.columnvodview.ColumnVodViewEvent";

	/// <summary>
	/// The constant is named ColumnAlbumViewEvent, but the Java class ends in ColumnAlbumEvent,
	/// which is the class the ColumnAlbumViewEvent wrapper instantiates.
	/// </summary>
	public const string ColumnAlbumViewEvent = "com.galvorio.himovie.vrsdk.hvi.monitor.type.columnalbumview.ColumnAlbumEvent";

	public const string V005Mapping = "com.galvorio.himovie.vrsdk.hvi.monitor.type.v005.V005Mapping";

	public const string V005DetailPageClick = "com.galvorio.himovie.vrsdk.hvi.monitor.type.v005.V005DetailPageClick";

	/// <summary>
	/// The constant named V007PlayControl holds the class name ending in V007PlayCtrl, which is the
	/// class the V007PlayCtrl wrapper creates.
	/// </summary>
	public const string V007PlayControl = "com.galvorio.himovie.vrsdk.hvi.monitor.type.v007.V007PlayCtrl";

	public const string V007Mapping = "com.galvorio.himovie.vrsdk.hvi.monitor.type.v007.V007Mapping";

	public const string V013Display = "com.galvorio.himovie.vrsdk.hvi.monitor.type.v013.V013Display";

	public const string V013Mapping = "com.galvorio.himovie.vrsdk.hvi.monitor.type.v013.V013Mapping";

	public const string V004ChannelFilter = "com.galvorio.himovie.vrsdk.hvi.monitor.type.v004.V004ChannelFilter";

	public const string V018LocalVideoPlay = "com.galvorio.himovie.vrsdk.hvi.monitor.type.v018.V018LocalVideoPlay";

	public const string V018Mapping = "com.galvorio.himovie.vrsdk.hvi.monitor.type.v018.V018Mapping";

	public const string V037OpenApp = "com.galvorio.himovie.vrsdk.hvi.monitor.type.v037.V037OpenApp";

	public const string V014ListsClick = "com.galvorio.himovie.vrsdk.hvi.monitor.type.v014.V014ListsClick";

	public const string V015OpenAbility = "com.galvorio.himovie.vrsdk.hvi.monitor.type.v015.V015OpenAbility";

	public const string V038Exit = "com.galvorio.himovie.vrsdk.hvi.monitor.type.v038.V038Exit";

	/// <summary>
	/// The name says V055Upgrade, but the value is the update-window class that the V055Upgrade
	/// wrapper constructs.
	/// </summary>
	public const string V055Upgrade = "com.galvorio.himovie.vrsdk.hvi.monitor.type.v055.V055AppGalleryUpdateWindow";

	/// <summary>
	/// These are the two method names that HACaller invokes on the SDK helper: page-view events use
	/// the first and all other analytics events use the second.
	/// </summary>
	public const string OnPVEvent = "onPVEvent";

	public const string OnAnalyticsEvent = "onAnalyticsEvent";

	/// <summary>
	/// HAHelper.GetPlaySourceType uses the same value as a StartsWith prefix to tell the app's own
	/// package apart from other third-party sources.
	/// </summary>
	public const string GalvorioHimove = "com.galvorio.himovie.vr";

	public const string InitParam = "com.galvorio.himovie.vrsdk.hvi.configs.InitParam";
}
