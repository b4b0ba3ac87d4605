// DamageParameter names this namespace; nothing in it is used.
namespace Bitmap
{
}
