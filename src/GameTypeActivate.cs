/*
 * Destroys its GameObject on Awake unless gameType has the flag matching GT.Game.
 */
using UnityEngine;

public class GameTypeActivate : MonoBehaviour 
{
	[BitMask(typeof(GameTypeFilter))]
	public GameTypeFilter gameType;

	void Awake()
	{
		bool isDestroy = false;
		// Any other GT.Game value leaves isDestroy false, so the object is kept.
		switch(GT.Game)
		{
			case GT.TypeGame.Cups: 
				isDestroy = (gameType & GameTypeFilter.Cup) == 0;
			break;
			case GT.TypeGame.Adventure: 
				isDestroy = (gameType & GameTypeFilter.Adventure) == 0;
			break;
		}

		if(isDestroy) 
			Destroy(gameObject);
	}
}
