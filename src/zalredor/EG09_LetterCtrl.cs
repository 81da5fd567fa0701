/*
 * Replays a timed script of operations that show or hide letter sprites in a top and a bottom row
 * of letter slots. A show fills the row's next slot in turn and wraps back to the first. A hide
 * either empties one slot or, for an index past the row, empties every slot and rewinds the
 * cursor. Play restarts the script from cleared rows, and Redo stops it and clears both rows.
 */
using UnityEngine;
using System.Collections;

namespace zalredor
{
	public class EG09_LetterCtrl : MonoBehaviour {
		[System.Serializable]
		public class Operate
		{
			/// <summary>
			/// Seconds measured from the start of playback, not from the previous operation, so
			/// entries must be in ascending time order.
			/// </summary>
			public float time;
			public OperateType type;
			/// <summary>
			/// For show operations this indexes letters; for hide operations it is the slot index
			/// instead.
			/// </summary>
			public int spriteIndex;
		}

		public enum OperateType{TopShow,TopHide,BottomShow,BottomHide}

		public Operate[] operates;
		public Sprite[] letters;

		public EG09_Letter[] letterTop;
		public EG09_Letter[] letterBottom;

		int letterTopIndex;
		int letterBottomIndex;

		public void TopShow(int spriteIndex)
		{
			letterTop[letterTopIndex].SpriteLetter  = letters[spriteIndex];
			letterTop[letterTopIndex].PopUp();
			// The cursor wraps around, so with three slots it goes 0, 1, 2, then back to 0 and
			// overwrites the first letter.
			letterTopIndex = (letterTopIndex + 1) % letterTop.Length;
		}
		public void BottomShow(int spriteIndex)
		{
			letterBottom[letterBottomIndex].SpriteLetter  = letters[spriteIndex];
			letterBottom[letterBottomIndex].PopUp();
			letterBottomIndex = (letterBottomIndex + 1) % letterBottom.Length;
		}

		public void TopHide(int index)
		{
			// Any index from the row length up hides every slot and rewinds the cursor. Redo and
			// _Play pass 100 for this, so a row needs at most 100 slots.
			if(index >= letterTop.Length)
			{
				for (int i = 0; i < letterTop.Length; i++) {
					letterTop[i].PopBack();
				}
				letterTopIndex = 0;
			}
			else
			{
				// Hiding a single slot leaves the cursor where it is.
				letterTop[index].PopBack();
			}
		}
		public void BottomHide(int index)
		{
			if(index >= letterBottom.Length)
			{
				for (int i = 0; i < letterBottom.Length; i++) {
					letterBottom[i].PopBack();
				}
				letterBottomIndex = 0;
			}
			else
			{
				letterBottom[index].PopBack();
			}
		}

		IEnumerator playCoroutine;
		public void Redo()
		{
			if(playCoroutine != null)
			{
				StopCoroutine(playCoroutine);
				playCoroutine = null;
			}
			TopHide(100);
			BottomHide(100);
		}
		public void Play()
		{
			// Stopping the old run first keeps two scripts from writing the rows at once.
			if(playCoroutine != null)
			{
				StopCoroutine(playCoroutine);
			}
			playCoroutine = _Play();
			StartCoroutine(playCoroutine);
		}
		IEnumerator _Play()
		{
			TopHide(100);
			BottomHide(100);

			float timer = 0;
			// The timer is never reset, so entries at 1.0 and 1.5 fire half a second apart.
			// Entries whose time has already passed fire in the same frame.
			for (int i = 0; i < operates.Length; i++) {
				while(timer < operates[i].time)
				{
					timer += Time.deltaTime;
					yield return null;
				}
				switch(operates[i].type)
				{
				case OperateType.TopShow:
					TopShow(operates[i].spriteIndex);
					break;
				case OperateType.TopHide:
					TopHide(operates[i].spriteIndex);
					break;
				case OperateType.BottomShow:
					BottomShow(operates[i].spriteIndex);
					break;
				case OperateType.BottomHide:
					BottomHide(operates[i].spriteIndex);
					break;
				}
			}
		}
	}
}
