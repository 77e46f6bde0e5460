using DG.Tweening;
using UnityEngine;

/// <summary>
/// The main state of the game: the 3D view behind the main menu, with the player's ship and the
/// camera. It shows the menu when the state starts.
/// </summary>
public class MainStateView : MonoBehaviour
{
    /// <summary>
    /// How far the 3D camera rises from its resting view to its panel view.
    /// </summary>
    public float panelViewHeight = 1f;

    private void Start()
    {
        FindObjectOfType<MainMenuUIView>().SetUIState(true);
    }

    /// <summary>
    /// Shows the player's selected ship and hides the others.
    /// </summary>
    public void UpdateShip()
    {
        Transform ships = transform.Find("Ships");
        for (int i = 0; i < ships.childCount; i++)
        {
            ships.GetChild(i).gameObject.SetActive(i == DataController.Instance.playerData.shipIndex);
        }
    }

    /// <summary>
    /// Moves the 3D camera to the panel view while a panel is expanded, and back to its resting view.
    /// </summary>
    public void ChangeCamView(bool panelView)
    {
        transform.Find("MainMenu3DCamera").DOLocalMoveY(panelView ? panelViewHeight : 0f, 0.5f);
    }
}
