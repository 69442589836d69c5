using System;
using UnityEngine;

namespace MIVEFEN.Rater.Standard
{
	/// <summary>
	/// Asks a settled, winning player for a store rating: from the third session, after three games in this
	/// session with a balance of two wins and two wins in a row, when the game can show its window. It asks
	/// once a session; "later" leaves it to a later session, a rating ends the asking for good.
	/// </summary>
	public abstract class StandardRaterBase<T> : MonoBehaviour where T : StandardRaterBase<T>
	{
		private const string AnsweredPrefsKey = "RaterAnswered";
		private const string StoreUrl = "http://store.example/app";
		private const int MinSession = 3;
		private const int MinGames = 3;
		private const int MinBalance = 2;
		private const int MinWonInARow = 2;

		private static T instance;

		private Func<int> sessionNumber, totalGameCount, gameBalance, wonInARow;
		private Func<bool> canShowRaterWindow;
		private Action showRaterWindow;
		private Action<string, string> reportAction;
		private bool askedThisSession;

		/// <summary>
		/// Created on first use on an object that survives scene loads.
		/// </summary>
		public static T Instance
		{
			get
			{
				if (!instance)
				{
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					instance = go.AddComponent<T>();
				}
				return instance;
			}
		}

		public abstract void Init();

		protected void Init(Func<int> sessionNumber, Func<int> totalGameCount, Func<int> gameBalance, Func<int> wonInARow, Func<bool> canShowRaterWindow, Action showRaterWindow)
		{
			this.sessionNumber = sessionNumber;
			this.totalGameCount = totalGameCount;
			this.gameBalance = gameBalance;
			this.wonInARow = wonInARow;
			this.canShowRaterWindow = canShowRaterWindow;
			this.showRaterWindow = showRaterWindow;
		}

		protected void SetAnalyticsAction(Action<string, string> reportAction)
		{
			this.reportAction = reportAction;
		}

		private void Update()
		{
			// The game's own check comes last, once the numbers allow asking.
			if (showRaterWindow != null && !askedThisSession && PlayerPrefs.GetInt(AnsweredPrefsKey) == 0
				&& sessionNumber() >= MinSession && totalGameCount() >= MinGames && gameBalance() >= MinBalance
				&& wonInARow() >= MinWonInARow && canShowRaterWindow())
			{
				askedThisSession = true;
				showRaterWindow();
			}
		}

		/// <summary>
		/// A high rating: the store page opens for the review.
		/// </summary>
		public void HighAction()
		{
			Answer("high");
			Application.OpenURL(StoreUrl);
		}

		public void LowAction()
		{
			Answer("low");
		}

		public void NoAction()
		{
			Report("later");
		}

		private void Answer(string choice)
		{
			PlayerPrefs.SetInt(AnsweredPrefsKey, 1);
			PlayerPrefs.Save();
			Report(choice);
		}

		private void Report(string choice)
		{
			if (reportAction != null)
			{
				reportAction("answer", choice);
			}
		}
	}
}
