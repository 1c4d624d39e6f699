/*
 * Public class with only an empty parameterless constructor and no state.
 */
namespace ObmeVia.Tools.ToolAppCompare {
    public class ToolAppCompare_notes {
        public ToolAppCompare_notes() {
        }
    }
}
