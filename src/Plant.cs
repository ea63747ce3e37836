/*
 * Drives the gardening level's planting steps through LevelManagerBase's action-done and
 * level-done events. Awake replaces any listeners on those events. It then wires the leaves and
 * hole targets so that each one starts, stops or finishes the particle effects of the first or
 * second item of phase 0. Each completed action index advances the tutorial, if one is assigned,
 * and reveals or enables the next object in turn: the hole, the seed picker pop-up, the seed bag,
 * then the flower and watering can. Picking a seed copies its sprite onto the bag and the flower.
 * Finishing the level records the flower sprite as the gardening task and raises plantDone.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Plant : LevelManagerBase {
    public GameEvent plantDone;
    public TutorialController tutorialHolder;
    
    void Awake() {
        // Clearing first leaves only this class's handlers on the base events.
        OnActionDone.RemoveAllListeners();
        OnActionDone.AddListener(PhaseOneActions);
        
        OnLevelDone.RemoveAllListeners();
        OnLevelDone.AddListener(LevelDone);

        // The leaves target belongs to itemsInPhase[0]. Entering starts that item's effects,
        // exiting stops them, and finishing stops them and plays the shared star burst.
        transform.Find("LeavesHolder").GetComponent<TargetConditionBase>().event_TargetTriggerEnter.AddListener(
            () => levelConfig[0].itemsInPhase[0].transform.Find("EffectsHolder").GetComponentInChildren<ParticleSystem>().Play()
        );
		transform.Find("LeavesHolder").GetComponent<TargetConditionBase>().event_TargetTriggerExit.AddListener(
            () => levelConfig[0].itemsInPhase[0].transform.Find("EffectsHolder").GetComponentInChildren<ParticleSystem>().Stop()
		);
		transform.Find("LeavesHolder").GetComponent<TargetConditionBase>().event_TargetDone.AddListener(
            () => {
                levelConfig[0].itemsInPhase[0].transform.Find("EffectsHolder").GetComponentInChildren<ParticleSystem>().Stop();
                transform.Find("StarBurst2PS").GetComponentInChildren<ParticleSystem>().Play();
            }
		);

        // The hole target gets the same wiring for itemsInPhase[1].
        transform.Find("HoleHolder").GetComponent<TargetConditionBase>().event_TargetTriggerEnter.AddListener(
            () => levelConfig[0].itemsInPhase[1].transform.Find("EffectsHolder").GetComponentInChildren<ParticleSystem>().Play()
        );
		transform.Find("HoleHolder").GetComponent<TargetConditionBase>().event_TargetTriggerExit.AddListener(
            () => levelConfig[0].itemsInPhase[1].transform.Find("EffectsHolder").GetComponentInChildren<ParticleSystem>().Stop()
		);
		transform.Find("HoleHolder").GetComponent<TargetConditionBase>().event_TargetDone.AddListener(
            () => {
                levelConfig[0].itemsInPhase[1].transform.Find("EffectsHolder").GetComponentInChildren<ParticleSystem>().Stop();
                transform.Find("StarBurst2PS").GetComponentInChildren<ParticleSystem>().Play();
            }
		);
    }

    public void PhaseOneActions(int compleatedAction) {
        Debug.Log("PhaseOneActions " + compleatedAction);
        // Every action advances the tutorial by one step, including indices the switch does not
        // handle.
        if (tutorialHolder != null) {
            tutorialHolder.NextStep();
        }
        switch(compleatedAction) {
            case 0:
                transform.Find("HoleHolder").gameObject.SetActive(true);
                // The hole becomes visible here, but its button stays disabled until action 1
                // enables it.
                transform.Find("HoleHolder").GetComponent<Button>().enabled = false;
                break;
            case 1:
                transform.Find("HoleHolder").GetComponent<Button>().enabled = true;
                GameObject.Find("GardeningLevelManager").GetComponent<GardeningLevelManager>().ShowHintButton();
                break;
            case 2:
                // seed select popup
                transform.Find("HoleHolder").GetComponent<Button>().enabled = false;
                // Transform.Find: the pop-up is inactive (its Awake and every close deactivate it).
                GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(GameObject.Find("Canvas").transform.Find("PopUps/PopUpSelectItem").gameObject);
                // Existing listeners are cleared before SelectSeed is added, so reaching this case
                // again does not register it twice.
                GetComponent<DressUpEventListener>().RemoveAllListeners();
                GetComponent<DressUpEventListener>().AddListener(SelectSeed);
                break;
            case 3:
                // hide seed select popup                
                GameObject.Find("Canvas").GetComponent<MenuManager>().ClosePopUpMenu(GameObject.Find("Canvas/PopUps/PopUpSelectItem"));
                transform.Find("SeedBagHolder").gameObject.SetActive(true);
                // Removing the listener stops later picks in the pop-up from reaching SelectSeed.
                GetComponent<DressUpEventListener>().RemoveAllListeners();
                // After 5 seconds the seed bag is replaced by the flower and the watering can.
                Timer.Schedule(this, 5f, () => {
                    transform.Find("SeedBagHolder").gameObject.SetActive(false);
                    transform.Find("FlowerHolder").gameObject.SetActive(true);
                    transform.Find("WateringCanHolder").gameObject.SetActive(true);
                });
                break;
            case 4:
                // seed appear -> animator on Flower object
                transform.Find("FlowerHolder").GetComponentInChildren<Animator>().Play("FlowerOut");
                // The hole is hidden 4 seconds after the flower animation starts.
                Timer.Schedule(this, 4, () => {
                    transform.Find("HoleHolder").gameObject.SetActive(false);
                });
                break;
            default:
                Debug.Log("Action not handeled: " + compleatedAction);
                break;
        }
    }

	public void LevelDone() {
        Debug.Log("Plant is done");
        if (GlobalVariables.selectedPotionRecipe != null) {
            // The sprite recorded is the one SelectSeed placed on the flower.
            GlobalVariables.CompleteTask((int)MiniGamesEnum.Gardening,
                                        transform.Find("FlowerHolder/AnimationHolder/Flower").GetComponent<Image>().sprite);
        }
        if (plantDone != null) {
            plantDone.Rise();
        }
    }

    /// <summary>
    /// Runs only while the listener added in case 2 is registered. The chosen image must be a
    /// Sprite.
    /// </summary>
    private void SelectSeed(string categoryName, Object image) {
        transform.Find("SeedBagHolder/AnimationHolder/Bag/SeedType").GetComponent<Image>().sprite = (Sprite)image;
        transform.Find("FlowerHolder/AnimationHolder/Flower").GetComponent<Image>().sprite = (Sprite)image;
        GameObject.Find("GardeningLevelManager").GetComponent<GardeningLevelManager>().HideHintButton();
        // Hands completion back to LevelManagerBase, which drives the next step of the sequence.
        ActionDoneInPhase();
    }
}
