/*
 * Saves the selected child when play is pressed; GoToRun later re-applies it and posts the
 * run-scene GOTO only if that child is unlocked.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Altator.MessageSystem;

namespace MixyCreeps
{
  public class PlayButton : MonoBehaviour
  {
    public bool PlayPressed { get; private set; }

    private CreatureData selectedChild;

    private void OnEnable()
    {
      PlayPressed = false;
    }

    public void OnPlayPressed()
    {
      selectedChild = DataCenter.LocalData.SelectedChild;
      PlayPressed = true;
    }

    public void GoToRun()
    {
      if (DataCenter.LocalData.IsUnlocked(selectedChild))
      {
        DataCenter.LocalData.SelectedChild = selectedChild;
        EventManager.Instance.PostNotification("GOTO", this, SceneGroup.run);
      }

      // Cleared whether or not the run starts.
      PlayPressed = false;
    }
  }
}
