/*
 * Serializable shapes that JsonUtility fills from the quiz JSON: a holder and its questions.
 */
using UnityEngine;

[System.Serializable]
public class TestQuestion
{
    public int nrIntrebare;
    public int nrPozaInstrebare;
    public int[] variente;
    public int variantaCorrecta;
}

[System.Serializable]
public class TestQuestionHolder
{
    public TestQuestion[] questions;
}
