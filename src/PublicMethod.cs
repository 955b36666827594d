using System.Text;

/// <summary>
/// Shared helpers.
/// </summary>
public static class PublicMethod {
	/// <summary>
	/// Joins the parts' texts in order.
	/// </summary>
	public static string StringBuild(params object[] parts) {
		var sb = new StringBuilder();
		foreach(var part in parts) {
			sb.Append(part);
		}
		return sb.ToString();
	}
}
