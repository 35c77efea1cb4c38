public static class PluginsHelper {

	private static NativePlugin plugin = new NativePlugin();

	/// <summary>
	/// Returns the one native plugin.
	/// </summary>
	public static NativePlugin GetPlugin() {
		return plugin;
	}
}
