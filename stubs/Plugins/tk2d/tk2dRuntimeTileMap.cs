// Stands in for 2D Toolkit's tk2dRuntime.TileMap namespace, which the code imports but uses nothing from; a namespace needs one type to exist.
namespace tk2dRuntime.TileMap
{
	static class NamespaceMarker
	{
	}
}
