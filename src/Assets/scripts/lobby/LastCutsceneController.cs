/*
 * Plays the closing credits as a chain of coroutine steps: a thanks-and-developers block, a
 * girlfriends block, then a helpers panel that pages through names read from a StreamingAssets
 * text file in Awake. Each block plays its tweener forward, waits while the tweener stays active,
 * holds for a set time, then reverses. The skip button works only while the helpers panel is up. A
 * skip opens the finish popup at once and sets a flag, so the end of the sequence does not open it
 * again.
 */
using System;
using UnityEngine;
using System.Collections;
using System.IO;

namespace Assets.scripts.lobby
{
    public class LastCutsceneController : MonoBehaviour
    {
        [SerializeField]
        [Header("")]
        private Assets.scripts.inGame.inGamePipeline.FinishPopupController finishPopupController;

        [SerializeField]
        [Header("Skip button")]
        private UIButton skipButton;

        [SerializeField]
        [Header("Tanks and developers")]
        private float thanksAndDevelopersDelay;
        [SerializeField]
        private UITweener thanksAndDevelopersAnim;
        [SerializeField]
        private float thanksAndDevelopersTime;

        [Header("Girlfriends")]
        [SerializeField]
        private float girlfriendsDelay;
        [SerializeField]
        private UITweener girlfriendsAnim;
        [SerializeField]
        private float girlfriendsTime;

        [Header("Helpers")]
        [SerializeField]
        private float helpersRootDelay;
        [SerializeField]
        private UITweener helpersRootAnim;
        [SerializeField]
        private float helpersDelay;
        [SerializeField]
        private UITweener helpersAnim;
        [SerializeField]
        private float helpersTime;

        [SerializeField]
        private string enHelpersFileName;
        [SerializeField]
        private string ruHelpersFileName;

        private UILabel[] helperLabels;

        private string[] helpers;

        private bool skipButtonClicked;



        private void Awake()
        {
            // These labels are collected once; their count is the page size FillHelperLabels
            // fills.
            helperLabels = helpersAnim.gameObject.GetComponentsInChildren<UILabel>();

            // An empty Localization.language picks the English file; any other value picks the
            // Russian one.
            string helpersFileName = String.Equals(Localization.language, string.Empty) ? enHelpersFileName : ruHelpersFileName;
            helpersFileName = Application.streamingAssetsPath + @"/" + helpersFileName;

            // On Android the StreamingAssets path is inside the package and cannot be read with
            // File IO, so the file is fetched through WWW; the empty loop waits until the request
            // finishes.
            if (Application.platform == RuntimePlatform.Android)
            {
                var www = new UnityEngine.WWW(helpersFileName);
                while (!www.isDone) { }
                // Splitting on '\n' keeps any '\r' on each name and gives an empty last entry when
                // the file ends in a newline, which File.ReadAllLines below does not.
                helpers = www.text.Split(new char[] { '\n' });
            }
            else
            {
                helpers = File.ReadAllLines(helpersFileName);
            }

            skipButton.onClick.Add(new EventDelegate(OnSkipButtonClicked));
        }

        public void RunCaptions()
        {
            StartCoroutine(_RunCaptions());
        }

        private IEnumerator _RunCaptions()
        {
            yield return new WaitForSeconds(thanksAndDevelopersDelay);
            yield return StartCoroutine(ShowBlock(thanksAndDevelopersAnim, thanksAndDevelopersTime));

            yield return new WaitForSeconds(girlfriendsDelay);
            yield return StartCoroutine(ShowBlock(girlfriendsAnim, girlfriendsTime));


            yield return new WaitForSeconds(helpersRootDelay);
            helpersRootAnim.PlayForward();
            while (helpersRootAnim.isActiveAndEnabled)
                yield return null;
            skipButton.isEnabled = true;

            // Each page is shown before the loop tests for -1, so the last page is still shown,
            // and with no names one blank page appears.
            int firstHelperIndex = 0;
            while (firstHelperIndex >= 0)
            {
                firstHelperIndex = FillHelperLabels(firstHelperIndex);

                yield return new WaitForSeconds(helpersDelay);

                yield return StartCoroutine(ShowBlock(helpersAnim, helpersTime));
            }

            helpersRootAnim.PlayReverse();
            while (helpersRootAnim.isActiveAndEnabled)
                yield return null;
            skipButton.isEnabled = false;

            // After a skip, OnSkipButtonClicked has already opened the popup; the sequence was not
            // stopped and has only run to its end behind it.
            if (!skipButtonClicked)
            {
                finishPopupController.OpenFinishPopup();
            }
        }

        /// <summary>
        /// Callers yield on this, so blocks never overlap; the waits rely on the NGUI tweener
        /// turning itself off when it finishes playing in either direction.
        /// </summary>
        private IEnumerator ShowBlock(UITweener anim, float time)
        {
            anim.PlayForward();

            while (anim.isActiveAndEnabled) 
                yield return null;

            yield return new WaitForSeconds(time);

            anim.PlayReverse();

            while (anim.isActiveAndEnabled) 
                yield return null;
        }

        /// <summary>
        /// Fills the labels starting from firstHelperIndex and returns the next index, or -1 once the
        /// names run out; e.g. 5 names on 3 labels give pages 0-2, then 3-4 with one blank, and 6
        /// names give pages 0-2 and 3-5.
        /// </summary>
        private int FillHelperLabels(int firstHelperIndex)
        {
            // With no labels the index would never advance and the caller's paging loop would not
            // end.
            if (helperLabels.Length <= 0)
                throw new Exception();

            int index = firstHelperIndex;

            for (int i = 0; i < helperLabels.Length; i++)
            {
                // Once a label runs past the names, index becomes -1, so every later label on the
                // page is cleared as well.
                if (index >= 0 && index < helpers.Length)
                {
                    helperLabels[i].text = helpers[index++];
                }
                else
                {
                    helperLabels[i].text = String.Empty;
                    index = -1;
                }
            }

            // A page that ends exactly on the last name leaves index equal to helpers.Length,
            // which also counts as done.
            return index < helpers.Length ? index : -1;
        }



        private void OnSkipButtonClicked()
        {
            skipButtonClicked = true;
            skipButton.isEnabled = false;
            finishPopupController.OpenFinishPopup();
        }
    }
}
