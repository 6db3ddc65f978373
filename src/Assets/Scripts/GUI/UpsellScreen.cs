/// <summary> The scene offering the full version. It is told where to return; it never sets the full-version option itself. </summary>
public static class UpsellScreen
{
	public const string SceneName = "Upsell";

	private static string s_cancelNode, s_purchasedNode;
	private static OptionBool s_fullVersionOption;

	/// <summary> Sets the nodes to return to when the offer is declined or bought, and the option a purchase would unlock. </summary>
	public static void Configure(string cancelNode, string purchasedNode, OptionBool fullVersionOption)
	{
		s_cancelNode = cancelNode;
		s_purchasedNode = purchasedNode;
		s_fullVersionOption = fullVersionOption;
	}
}
