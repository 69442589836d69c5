using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace MIVEFEN.Other.Info
{
	public class PrivacyPolicy : MonoBehaviour
	{
	}
}
