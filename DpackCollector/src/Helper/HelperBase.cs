namespace DpackCollector.Helper
{
	/// <summary>
	/// Base class for helpers
	/// </summary>
	public abstract class HelperBase
	{
		private static TargetManager _targetManager;

		/// <summary>
		/// The instance is fetched on first use and then shared by every helper.
		/// </summary>
		protected static TargetManager TargetManager => _targetManager ?? ( _targetManager = DpackCollector.TargetManager.Instance );
	}
}
