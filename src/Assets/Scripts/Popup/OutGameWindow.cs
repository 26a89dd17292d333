/*
 * Loads an atlas and an animation player built on it. Delete releases the player and nulls ae_,
 * which the subclasses' null checks rely on to stop drawing.
 */
namespace Popup
{
	using Garrimex;

	public class OutGameWindow : BaseWindow
	{
		protected Garrimex.Atlas atlas_;
		protected Garrimex.AePlayer ae_;

		public OutGameWindow( Id.Atlas id_atlas, Id.Ae id_ae )
		{
			atlas_ = Loader.Atlas.Load( id_atlas );
			ae_ = Loader.AePlayer.Load( id_ae, atlas_, false );
		}

		// 削除
		public override void Delete()
		{
			if( ae_ != null )
			{
				ae_.Delete();
				ae_ = null;
			}
		}
	}
}
