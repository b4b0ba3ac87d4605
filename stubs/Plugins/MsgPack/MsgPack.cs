// Stand-in for the MsgPack plugin's namespace: the decoders only name it in a using; the MessagePack
// work is done by the served MessagePack package. A namespace needs a type to exist in an assembly.
namespace MsgPack
{
	internal static class Namespace
	{
	}
}
