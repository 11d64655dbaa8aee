// Stand-in for the Boo runtime's namespace Boo.Lang.Runtime, which three scripts import and none
// calls into; no registry serves Boo.Lang, so the namespace holds this one empty type.
namespace Boo.Lang.Runtime {
	public static class RuntimeServices {
	}
}
