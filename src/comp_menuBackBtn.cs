using UnityEngine;

/// <summary>
/// The back control of a menu screen: its menuBack_Btn opens the main menu through MENUScript.
/// </summary>
public class comp_menuBackBtn : MonoBehaviour
{
    private void clickBtn()
    {
        MENUScript.GoBackToMainMenu();
    }
}
