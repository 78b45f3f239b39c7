// Stand-in for Boo.Lang: six scripts import this namespace and use nothing from it.
namespace Boo.Lang
{
}
