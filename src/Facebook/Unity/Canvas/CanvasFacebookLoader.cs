/*
 * Supplies the compiled loader with the game object that hosts the web-canvas service.
 */
namespace Facebook.Unity.Canvas
{
    internal class CanvasFacebookLoader : FB.CompiledFacebookLoader
    {
        protected override FacebookGameObject FBGameObject
        {
            get
			{
				CanvasFacebookGameObject component = Facebook.Unity.ComponentFactory.GetComponent<CanvasFacebookGameObject>(ComponentFactory.IfNotExist.AddNew);
				// A CanvasFacebook is attached only when absent, so repeated reads reuse the same
				// instance on the same component.
				if (component.Facebook == null)
                {
                    component.Facebook = new CanvasFacebook();
                }

                return component;
            }
        }
    }
}
