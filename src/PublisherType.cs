/// <summary>
/// Stores a build can target; Global.en_publisher picks which one.
/// </summary>
public enum PublisherType {
	Google,
	Amazon,
	Apple
}
