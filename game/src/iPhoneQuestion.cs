/*
 * Listening question enums with explicit values: eight sequence steps and six blank kinds.
 */
using UnityEngine;

public enum ListeningSequenceType{
	SEQ_1_1 = 0,
	SEQ_1_2 = 1,
	SEQ_1_3 = 2,
	SEQ_2 = 3,
	SEQ_3 = 4,
	SEQ_4 = 5,
	SEQ_5 = 6,
	SEQ_6 = 7
}

public enum ListeningBlankType{
	NOTHING = 0,
	LABEL = 1,
	DOTLINE = 2,
	LINKING = 3,
	SIMILAR = 4,
	NOTBLANK = 5
}
