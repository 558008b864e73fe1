using UnityEngine;


//事件管理，侦听事件，发起事件
public class GameEventControl : EventControlSingleton<GameEventControl, GameEvent>
{
}
