/*
 * Builds the challenge map from the saved "currentLevel" and animates a ball falling down it to
 * the stage for that level. Initialize creates one extra loop per 30 levels and turns groups of
 * child objects into ChallengeMapStage entries, each with a screen-space number label. FixedUpdate
 * makes the ball fall with constant acceleration until it reaches the target height. Once there,
 * it lands a single time: it shows the splash, clears clouds and shows the tap bar. LateUpdate
 * tracks which stage the ball is at, plays pass effects as it moves down, starts a level on click
 * after landing, and keeps the labels over their stages.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class ChallengeMapManager : MonoBehaviour {

    public Transform firstLoopContainer;
    public Transform ballTransform;
    public RectTransform stageNumbersContainer;

    [Space]
    public Animator ballAnimator;
    public GameObject splash;

    [Space]
    public GameObject loopPrefab;
    public GameObject stageNumberPrefab;
    public Vector2 stageNumberOffset;

    [Space]
    public GameObject tapBar;

    [Space]
    public Sprite[] passedStageSprites;

    private List<ChallengeMapStage> stages;
    private List<RectTransform> stageNumberTransforms;

    private Vector3 numbersContainerAnchorPoint;

    private float acceleration = -20f;
    private float nextUncompleteStageCoordY;
    private int actualStageIndex, previousStageIndex;
    private float actualSpeed;

    private bool isLanded, isInitialized;



    private void Start() {
        Initialize();

        numbersContainerAnchorPoint = Camera.main.ScreenToWorldPoint(stageNumbersContainer.position);
        print(numbersContainerAnchorPoint);

        // Must follow Initialize, which sets the target height; the camera is clamped between one
        // unit below the target stage and y = 1, e.g. currentLevel 4 gives -14 + 1 = -13.
        CMapCameraController.instance.SetBorders(nextUncompleteStageCoordY + 1f, 1f);
    }

    private void FixedUpdate() {
        if(isInitialized) {
            // Speed starts at 0 and gains -20 per second each step, so the fall speeds up; any
            // overshoot below the target is snapped back on landing.
            if(ballTransform.localPosition.y > nextUncompleteStageCoordY) {
                actualSpeed += acceleration * Time.fixedDeltaTime;
                ballTransform.localPosition += new Vector3(0, actualSpeed * Time.fixedDeltaTime, 0);
            }
            else if(!isLanded) {
                // The flag keeps the landing effects from running again on later steps.
                isLanded = true;
                ballTransform.localPosition = new Vector3(0, nextUncompleteStageCoordY, 0);
                splash.SetActive(true);
                ballAnimator.enabled = true;
                stages[actualStageIndex].ClearClouds();
                tapBar.SetActive(true);
            }
        }
    }
    private void LateUpdate() {
        if(isInitialized) {
            // Stages sit 3.5 units apart going down, so y = -7.2 gives -2.06, which rounds to
            // stage 2.
            actualStageIndex = Mathf.RoundToInt(ballTransform.localPosition.y / -3.5f);
            if(actualStageIndex > previousStageIndex) {
                // Only the stage being left plays its effects; if the index jumps by several in
                // one frame, the stages in between are skipped.
                stages[previousStageIndex].PlayPassEffects();
                previousStageIndex = actualStageIndex;
            }

            // Clicks do nothing until the ball has landed.
            if(isLanded && Input.GetMouseButtonDown(0)) {
                stages[actualStageIndex].StartLevel();
            }

            // Labels are re-placed every frame because the camera moves; label i belongs to stage
            // i since both lists are filled together.
            for(int i = 0; i < stageNumberTransforms.Count; i++) {
                stageNumberTransforms[i].position = Camera.main.WorldToScreenPoint(stages[i].stageTransform.position + new Vector3(stageNumberOffset.x, stageNumberOffset.y, 0f));
            }
        }
    }

    public void Initialize() {
        stages = new List<ChallengeMapStage>();
        stageNumberTransforms = new List<RectTransform>();

        int currentLevel = PlayerPrefs.GetInt("currentLevel");
        // Counts whole blocks of 30 levels, e.g. level 65 gives 2 extra loops, 3 in total.
        int levelLoopsAmount = Mathf.FloorToInt(currentLevel / 30f);
        int index = 0, decrementor = 0;

        List<GameObject> loopsList = new List<GameObject>();
        loopsList.Add(firstLoopContainer.gameObject);
        for(int i = 0; i < levelLoopsAmount; i++) {
            GameObject loopInstance = Instantiate(loopPrefab, transform);
            // Each extra loop sits 105 units below the previous one, which is 30 stages at 3.5
            // units each.
            loopInstance.transform.localPosition = new Vector3(0, -105 * (i + 1), 0);
            loopsList.Add(loopInstance);
        }

        for(int i = 0; i < loopsList.Count; i++) {
            Transform loop = loopsList[i].transform;
            for(int j = 0; j < loop.childCount; j++) {
                // Child 4 of a loop is not a stage group; in the other groups, children 1 to 5 are
                // stages and child 0 holds the clouds.
                if(j != 4) {
                    for(int k = 1; k < 6; k++) {
                        // The sprite repeats per loop of 30, so passedStageSprites must cover
                        // every value levelIndex reaches.
                        int levelIndex = index % 30;
                        print(levelIndex);
                        // The stage gets the zero-based index before the increment, while the
                        // label below gets the incremented value and so shows 1-based numbers;
                        // decrementor falls by one per stage.
                        stages.Add(new ChallengeMapStage(index++, k, loop.GetChild(j).GetChild(k), ref decrementor, passedStageSprites[levelIndex]));
                        stageNumberTransforms.Add(InstantiateStageNumber(index).GetComponent<RectTransform>());
                    }
                }
            }
        }

        // The target height uses the same 3.5-unit spacing, so level n lands at -3.5n.
        nextUncompleteStageCoordY = currentLevel * -3.5f;
        isInitialized = true;
    }

    private GameObject InstantiateStageNumber(int value) {
        GameObject stageNumberInstance = Instantiate(stageNumberPrefab, stageNumbersContainer);
        stageNumberInstance.transform.GetChild(0).GetComponent<Text>().text = value.ToString();

        return stageNumberInstance;
    }

	public static void SetStartShowingFlag(bool isShowNeeded)
    {
        PlayerPrefs.SetInt("MapFlag", isShowNeeded ? 1 : 0);
    }

    /// <summary>
    /// An unset key counts as 1, so the map shows until SetStartShowingFlag(false) has been called.
    /// </summary>
    public static bool IsMapShowingAvailable()
    {
        return PlayerPrefs.GetInt("MapFlag", 1) == 1;
    }
}

/// <summary>
/// Wraps one stage object on the map: at construction it sets its passed and locked state, its
/// sorting order and its sprite, and it plays effects or starts its level on request.
/// </summary>
public class ChallengeMapStage {

    private int stageIndex;

    private GameObject confetti;
    private Animator cloudAnimator, flagAnimator;
    private SpriteRenderer[] spriteRenderers;
    private Sprite passedStageSprite;
    public Transform stageTransform;

    public bool isUnlocked, isPassed;

    public ChallengeMapStage(int stageIndex, int stageLocalIndex, Transform stageTransform, ref int layerDecrementor, Sprite passedStageSprite) {
        this.stageIndex = stageIndex;
        this.stageTransform = stageTransform;
        this.passedStageSprite = passedStageSprite;

        isPassed = (stageIndex < PlayerPrefs.GetInt("currentLevel"));

        // Only the first stage of a group takes the group's cloud animator; for the others it
        // stays null, so the cloud code skips them.
        if(stageLocalIndex == 1)
            cloudAnimator = stageTransform.parent.GetChild(0).GetComponent<Animator>();

        confetti = stageTransform.GetChild(1).gameObject;
        flagAnimator = stageTransform.GetChild(0).GetComponent<Animator>();
        InitializeSpritesOrder(ref layerDecrementor);

        // Unlock compares against Base.currentLevel, not the saved value, and includes the equal
        // index; it needs spriteRenderers to be filled first.
        SetLock(stageIndex <= Base.currentLevel);

        if(isPassed)
            spriteRenderers[0].sprite = passedStageSprite;
    }

    private void InitializeSpritesOrder(ref int layerDecrementor) {
        spriteRenderers = stageTransform.GetComponentsInChildren<SpriteRenderer>();

        for(int i = 0; i < spriteRenderers.Length; i++) {
            // Renderers tagged "HMC" keep their own sorting settings.
            if(spriteRenderers[i].gameObject.tag != "HMC") {
                spriteRenderers[i].sortingLayerID = 0;
                spriteRenderers[i].sortingOrder = layerDecrementor;
            }
        }

        // Decremented once per stage, so each later stage sorts one order lower: 0, -1, -2.
        layerDecrementor--;
    }

    private void SetLock(bool unlocked) {
        isUnlocked = unlocked;

        for(int i = 0; i < spriteRenderers.Length; i++) {
            // Renderers tagged "MFL" keep their color; the others get a gray tint, white when
            // unlocked and half brightness when locked.
            if(spriteRenderers[i].gameObject.tag != "MFL")
                spriteRenderers[i].color = Color.HSVToRGB(0f, 0f, isUnlocked ? 1f : .5f);
        }

        if(cloudAnimator != null && isPassed)
            cloudAnimator.gameObject.SetActive(false);
    }

    public void PlayPassEffects() {
        confetti.SetActive(true);
        flagAnimator.enabled = true;
    }

    public void ClearClouds() {
        if(cloudAnimator != null)
            cloudAnimator.SetTrigger("CD");
    }

    public void StartLevel() {
		// Saves this stage as the current level and turns off the map for the next load before
		// loading scene 0.
		PlayerPrefs.SetInt ("currentLevel", stageIndex);
		ChallengeMapManager.SetStartShowingFlag (false);
        SceneManager.LoadScene(0);
    }
}
