/*
 * Immutable pairing of a slot number with the part number of the card in that slot; neither value
 * is validated.
 */
namespace Ixbeza.IEC61131.MelneNoProject
{
	public class CardData
	{
		private string partNumber_;
		private int slot_;

		public CardData(int slot, string partNumber)
		{
			slot_ = slot;
			partNumber_ = partNumber;
		}

		public string PartNumber
		{
			get { return partNumber_; }
		}

		public int Slot
		{
			get { return slot_; }
		}	
	}
}
