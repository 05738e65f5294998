/// <summary>
/// Scene names; NULL is zero, so an unset SceneName field reads NULL.
/// </summary>
public enum SceneName
{
    NULL,
    MenuSplash,
    MenuLoader,
    MenuMain,
    LoadingScreen,
    SummaryEndOfDay,
    DemoLanding,
    RoomYourRoom,
    RoomCryogen,
    RoomVehicleBay,
    RoomPod01,
    DeckYourDeck,
    LocationUtopiaCenter
}
