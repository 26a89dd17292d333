/*
 * Raises Main.Pause on construction and lowers it after the base Delete releases the animation
 * player.
 */
namespace Popup
{
	public class PauseWindow : OutGameWindow
	{
		public PauseWindow( Id.Atlas id_atlas, Id.Ae id_ae )
			: base( id_atlas, id_ae )
		{
			Main.Pause = true;
		}

		public override void Delete()
		{
			base.Delete();
			Main.Pause = false;
		}
	}
}
