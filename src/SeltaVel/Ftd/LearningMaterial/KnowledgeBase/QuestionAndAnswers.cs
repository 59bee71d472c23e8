/*
 * Models a quiz question and its candidate answers. Text, correctness and reasoning are fixed at
 * construction, while Revealed, Answered and IncorrectAnswerGivenFirst are left for callers to set
 * as the question is played.
 */
using System.Collections.Generic;

namespace SeltaVel.Ftd.LearningMaterial.KnowledgeBase
{
    public class Answer
    {
        public string TheAnswer { get; private set; }

        public bool Correct { get; private set; }

        public string Reasoning { get; private set; }

        public bool Revealed { set; get; }

        public Answer(string answer, bool correct, string reasoning)
        {
            this.TheAnswer = answer;
            this.Correct = correct;
            this.Reasoning = reasoning;
        }
    }

    public class QuestionAndAnswers
    {
        public bool Answered { get; set; }

        public bool IncorrectAnswerGivenFirst { get; set; }

        public string Question { get; private set; }

        public List<Answer> Answers { get; private set; }

        public QuestionAndAnswers(string question)
        {
            this.Question = question;
            // Starts empty. Answers are added through the returned list, because the private
            // setter only guards the reference and not the list's contents.
            this.Answers = new List<Answer>();
        }
    }
}
