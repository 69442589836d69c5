using UnityEngine;

namespace MIVEFEN.Other.Info
{
	/// <summary>
	/// The privacy policy panel that the Loader scene may hold; the Loader only activates it.
	/// </summary>
	public class PrivacyPolicy : MonoBehaviour
	{
	}
}
