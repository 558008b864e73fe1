using UnityEngine;

public abstract class EventBehaviour : BaseView {
	
}
