/*
 * Adds a question to a movie entry, with answers that each name the video their choice leads to.
 */
using UnityEngine;
using System.Collections.Generic;

public class MovieWithQuestion : Movie {

	[System.Serializable]
	public class QuestionAnswer
	{
		public string answerText;
		public string videoName;
	}

	public string questionText;
	public List<QuestionAnswer> answers;
}
