/*
 * Shows queued rewards one at a time in a dialog that is built from the "UI/AwardDialog" resource
 * on first use and kept across scene loads. Callers fill a static queue with AddQueuedReward or
 * AddQueuedRewards, or pass a whole list to ShowRewards. ShowNextReward takes the head of the
 * queue, builds a large card for item and default-mod rewards, and raises onSetContentEvent so the
 * view can fit the card. ShowAwardCoroutine then scales the content in, or opens the whole screen.
 * OnClickContinue either shrinks the content and shows the next reward, or, once the queue is
 * empty, clears it, shrinks the dialog and deactivates the screen.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class AwardDialogModel : ScreenBaseModel {
    /// <summary>
    /// Raised with the new card root and the reward's aspect so the view can fit the card; a null
    /// handler is skipped.
    /// </summary>
    public System.Action<RectTransform, float> onSetContentEvent;
    /// <summary>
    /// Raised with a target scale and a duration in seconds to tween only the card area: zero
    /// before switching rewards, one after.
    /// </summary>
    public System.Action<Vector3, float> onScaleContentEvent;

    [SerializeField] Object _cardPrefab;
    /// <summary>
    /// Assigned only by the instance getter. Awake is overridden with an empty body, so the object
    /// never registers itself here.
    /// </summary>
    public static AwardDialogModel _instance;
    /// <summary>
    /// Static, so the queue outlives any dialog instance. Null and empty both mean nothing is
    /// queued, and index 0 is shown next.
    /// </summary>
    static List<QueuedReward> _rewardList = null;
    /// <summary>
    /// Card from the previous reward, kept so the next call to ShowNextReward can destroy it first.
    /// </summary>
    RectTransform _awardedUIRoot;

    /// <summary>
    /// On first access this instantiates the resource prefab, marks it DontDestroyOnLoad and finds
    /// the model among its children. Later accesses return the same object, so a reward flow
    /// survives a scene change.
    /// </summary>
    public static AwardDialogModel instance {
        get {
            if (_instance == null) {
                GameObject awardDialog = (GameObject)GameObject.Instantiate(Resources.Load("UI/AwardDialog"));
                DontDestroyOnLoad(awardDialog);
                _instance = awardDialog.GetComponentInChildren<AwardDialogModel>();
                _instance._skipStart = true;
                _instance.overrideBackButton = true;
            }
            
            return _instance;
        }
    }

    /// <summary>
    /// Replaces any queued rewards with this list object itself, not a copy, so later changes the
    /// caller makes to the list change the queue. Passing null or an empty list clears the queue
    /// and shows nothing.
    /// </summary>
    public static void ShowRewards(List<QueuedReward> rewards) {
        _rewardList = rewards;

        if (_rewardList != null && _rewardList.Count > 0) {
            instance.ShowNextReward();
        }
    }

    /// <summary>
    /// Resumes the existing queue; when it is null or empty it returns early, before the instance
    /// getter can create a dialog.
    /// </summary>
    public static void ShowRewards() {
        if (_rewardList == null || _rewardList.Count == 0) {
            return;
        }

        instance.ShowNextReward();
    }

    /// <summary>
    /// Queues a reward without showing it; call ShowRewards afterwards to start the display.
    /// </summary>
    public static void AddQueuedReward(QueuedReward reward) {
        if (_rewardList == null) {
            _rewardList = new List<QueuedReward>();
        }

        _rewardList.Add(reward);
    }
    
    public static void AddQueuedRewards(List<QueuedReward> rewards) {
        if (_rewardList == null) {
            _rewardList = new List<QueuedReward>();
        }

        _rewardList.AddRange(rewards);
    }

    /// <summary>
    /// The head is removed before its card is built, so after an item is taken out _rewardList
    /// holds only the rewards still waiting. A card is built only for ITEM and DEFAULT_MOD; for any
    /// other type the content root passed on stays null.
    /// </summary>
    void ShowNextReward() {
        if (_rewardList != null && _rewardList.Count > 0) {
            QueuedReward reward = _rewardList[0];
            _rewardList.RemoveAt(0);
            RectTransform awardedUIRoot = null;
            if (_awardedUIRoot != null) {
                Destroy(_awardedUIRoot.gameObject);
            }

            switch(reward.rewardType) {
                case TaskReward.REWARD_TYPE.ITEM:
                case TaskReward.REWARD_TYPE.DEFAULT_MOD:
                    // The texture path depends on whether the reward is a ball. The resourceID is
                    // then formatted into either the ball icon path or the mod path, and the
                    // reward is cast to CollectableItemData for that ID.
                    bool isBall = reward.reward is BallItemData;
                    CollectableSelectableItem item = ((GameObject)Object.Instantiate(_cardPrefab)).GetComponent<CollectableSelectableItem>();
                    item.SetItemData(reward.reward, false, false, string.Format(isBall ? Globals.BALL_ICON_TEXTURE_PATH : Globals.MOD_TEXTURE_PATH, (reward.reward as CollectableItemData).resourceID), string.Empty);
                    item.ShowCard(CollectableSelectableItem.CARD_TYPE.LARGE);
                    awardedUIRoot = item.transform as RectTransform;
                    break;
            }
            _awardedUIRoot = awardedUIRoot;

            StartCoroutine(ShowAwardCoroutine(reward.title, reward.desc, awardedUIRoot, reward.aspect));
        }
    }

    /// <summary>
    /// When the dialog is already active, as it is for the second and later rewards, only the
    /// content scales back to one over 0.2s. Otherwise the whole dialog starts at scale zero and is
    /// shown at once, and after two frames it tweens to full size.
    /// </summary>
    IEnumerator ShowAwardCoroutine(string title, string description, RectTransform awardedUIRoot, float aspect) {
        SetContent(awardedUIRoot, aspect);

        if (_isActive) {
            if (onScaleContentEvent != null) {
                onScaleContentEvent(Vector3.one, 0.2f);
            }
        }
        else {
            transform.localScale = Vector3.zero;
            ShowScreen(0f);

            yield return null;
            yield return null;

            // The tween is skipped if the scale has already reached 1 during the two frames of
            // waiting.
            if (transform.localScale.x < 1) {
                LeanTween.scale(transform as RectTransform, Vector3.one, 0.2f);
            }
        }
    }

    protected override void Awake() {  
    }

    protected override void OnDestroy() {
        base.OnDestroy();
    }

    void SetContent(RectTransform awarededUIRoot, float aspect) {
        if (onSetContentEvent != null) {
            onSetContentEvent(awarededUIRoot, aspect);
        }
    }

    public void OnClickContinue() {
        StartCoroutine(ContinueCoroutine(0.2f));
    }

    /// <summary>
    /// An example with two rewards still queued: the content shrinks to zero over 0.2s, the next
    /// reward is shown, and ShowAwardCoroutine grows it back, because the screen is still active.
    /// With nothing left, the queue is cleared and set to null, the dialog shrinks, and after the
    /// same delay the screen is deactivated.
    /// </summary>
    IEnumerator ContinueCoroutine(float duration) {
        if (_rewardList != null && _rewardList.Count > 0) {
            if (onScaleContentEvent != null) {
                onScaleContentEvent(Vector3.zero, duration);
            }

            yield return new WaitForSeconds(duration);
            ShowNextReward();
        }
        else {
            if (_rewardList != null) {
                _rewardList.Clear();
                _rewardList = null;
            }

            // The shrink is skipped if the dialog is already at zero x-scale, but the wait and the
            // deactivation still follow.
            if (transform.localScale.x > 0) {
                LeanTween.scale(transform as RectTransform, Vector3.zero, duration);
            }

            yield return new WaitForSeconds(duration);
            DeactivateScreen(true, 0f);
        }
    }
}
