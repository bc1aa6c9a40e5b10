/*
 * Gives the asset import the bundle directory, a bundle suffix and whether packing is on.
 */
namespace MIROVIA.NGUI.Effect.Import
{
	public interface ImportAdaptor
	{
		string GetBundleDir();

		bool IsPacking { get; }

		string bundleSuffix { get; }
	}
}
