using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class DealerPane : Pane
{
	public void SetForBestPromoForce() { throw new System.NotImplementedException(); }
	public void SetForSpecialPromo() { throw new System.NotImplementedException(); }
}
