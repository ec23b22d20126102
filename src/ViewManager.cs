/*
 * Shows and hides all active child View components together and tracks their combined state as
 * hidden, in transition or shown. A show or hide starts each active view, then waits the longest
 * of their times with a delayed call before completing. Requests made during a transition are kept
 * in _requestedState and replayed by the completion handler, and a scene requested through
 * LoadScene is loaded once hiding completes.
 */
using UnityEngine;

using DG.Tweening;  

using UnityEngine.SceneManagement;

public class ViewManager : MonoBehaviour {

	public delegate void OnShowCompleteDelegate();
	public OnShowCompleteDelegate OnShowComplete ;

	public enum ViewState { IS_SHOWN, IN_TRANSITION, IS_HIDDEN }

	public string label = "vm";
	public bool showOnStart = true;

	private string _requestedSceneId;
	private ViewManager.ViewState _viewState = ViewManager.ViewState.IS_HIDDEN;
	private ViewManager.ViewState _requestedState;

	protected ViewManager() { }

	public void LoadScene (string id, bool animate = true)
	{
		_requestedSceneId = id;
		Hide (animate);
	}

	public void Hide(bool animate = true )
	{

		// Stored before the state check so a hide asked for mid-show is replayed by the show
		// completion; when already hidden the hide completes at once, loading a requested scene.
		_requestedState = ViewState.IS_HIDDEN;

		if (_viewState == ViewState.IN_TRANSITION || _viewState == ViewState.IS_HIDDEN) {

			Debug.Log ("hide aborted due state :" + _viewState + "     " + this.label);
			if (_viewState == ViewState.IS_HIDDEN)
				OnHideComplete ();
			return;
		}

		_viewState = ViewState.IN_TRANSITION;

		View[] views = GetComponentsInChildren<View> ();
		float maxTime = 0;
		float time = 0;

		if (views != null && animate)
		{

			foreach (View view in views)
			{
				// Inactive views neither animate nor count toward the wait.
				if(!view.gameObject.activeSelf)
					continue;

				time = view.hideTime;
				maxTime = time > maxTime ? time : maxTime;
				view.Hide ();
			}
		}

		// With animate false or no active views, maxTime stays 0 and completion still goes through
		// the delayed call rather than running at once.
		DOVirtual.DelayedCall(maxTime, OnHideComplete );

	}

	public void Show(bool animate = true)
	{

		// Recorded before the state check so a show asked for while hiding is replayed by
		// OnHideComplete.
		_requestedState = ViewState.IS_SHOWN;

		if (_viewState == ViewState.IN_TRANSITION || _viewState == ViewState.IS_SHOWN) {
			Debug.Log ("show aborted due state :" + _viewState + "     " + this.label);
			return;
		}

		_viewState = ViewState.IN_TRANSITION;

		View[] views = GetComponentsInChildren<View> ();
		float maxTime = 0;
		float time = 0;

		if (views != null && animate)
		{
			foreach (View view in views)
			{
                if (!view.gameObject.activeSelf)
                    continue;

                time = view.showTime;
				maxTime = time > maxTime ? time : maxTime;
				view.Show();
			}
		}


		DOVirtual.DelayedCall(maxTime, ShowComplete);
	}

	void ShowComplete ()
	{
		_viewState = ViewState.IS_SHOWN;

		// A hide requested during the show runs now that the show is complete.
		if (_requestedState == ViewState.IS_HIDDEN) {
			Hide ();
			return;
		}

		if (OnShowComplete != null)
			OnShowComplete ();
	}

	void OnHideComplete()
	{

		_viewState = ViewState.IS_HIDDEN;

		if (_requestedState == ViewState.IS_SHOWN) {
			Show ();
			return;
		}

		if (_requestedSceneId != null)
			SceneManager.LoadScene (_requestedSceneId);
	}

	void Start ()
	{
		if (showOnStart)
			Show ();
	}

	/// <summary>
	/// Rewinds the tweens and marks the state hidden without completion handlers, so no scene loads
	/// and OnShowComplete does not fire.
	/// </summary>
	public void Reset()
	{
		if (_viewState != ViewState.IS_HIDDEN)
			Rewind ();
	}

	void Rewind()
	{
		View[] views = GetComponentsInChildren<View> ();

		if (views != null) {
			foreach (View view in views)
			{
                if (!view.gameObject.activeSelf)
                    continue;

                view.Rewind();
			}
		}

		_viewState = ViewState.IS_HIDDEN;

	}

}
