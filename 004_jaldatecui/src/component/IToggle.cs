/*
 * Declares a contract for components exposing a readable, writable boolean state.
 */
namespace jaldatec.ui.component {
	public interface IToggle {
		bool toggle { get; set; }
	}
}
