/*
 * Handles the shop entry buttons. Each one leaves the room when the current scene state is the
 * room, sets ModelLocator's ShopType (0 normal, 1 VIP, 2 rift), and switches to the shop scene.
 * The shopping cart is emptied only when the shop type changes. The normal and rift buttons also
 * send request 5000/72 with argument 1 before switching.
 */
using System.Collections;
using UnityEngine;

public class EnterShopDlg : MonoBehaviour
{
    public GameObject tipshow;

    public UIButton normalbtn, vipbtn, closebtn;



    /// <summary>
    /// Runs as a coroutine that keeps the close button hidden for the first 0.2 seconds.
    /// </summary>
    IEnumerator Start()
    {
        closebtn.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        closebtn.gameObject.SetActive(true);


    }

    void OnGotoNormalShop()
    {
        leaveRoom();
        // Items stay in the cart when the same shop type is entered again.
        if (ModelLocator.getInstance.ShopType != 0)
        {
            ModelLocator.getInstance.ShopType = 0;
            Singleton<ShoppingCartManager>.instance.RemoveAll();
        }
        // Request The Goods
        Singleton<ClientSocket>.instance.SendMessage(5000, 72, 1);

        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateShop);
        
    }

    void OnGotoVIPShop()
    {
        leaveRoom();
        if (ModelLocator.getInstance.ShopType != 1)
        {
            ModelLocator.getInstance.ShopType = 1;
            Singleton<ShoppingCartManager>.instance.RemoveAll();
        }
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateShop);
    }

    void OnGotoRiftShop()
    {
        leaveRoom();
        if (ModelLocator.getInstance.ShopType != 2)
        {
            ModelLocator.getInstance.ShopType = 2;
            Singleton<ShoppingCartManager>.instance.RemoveAll();
        }
        Singleton<ClientSocket>.instance.SendMessage(5000, 72, 1);
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateShop);
    }

    void leaveRoom()
    {
        // Sends 1000/3 only from the room state, so other scenes switch without it.
        if (Singleton<SwitchSceneManager>.instance.GetCurState() == State.StateRoom)
        {
            Singleton<ClientSocket>.instance.SendMessage(1000, 3);
        }
    }
}
