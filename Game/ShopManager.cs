/// <summary>
/// The shop. forceFailedPayment_g is the tester's switch that makes a payment fail; it can never
/// make one succeed.
/// </summary>
public class ShopManager
{
	public static bool forceFailedPayment_g = false;
}
