using System.Collections.Generic;
using Ixvirio.Model;
using Ixvirio.Questionary;

namespace Melsalor
{
    //Класът играе роля на обобщение на данните и действия с въпросите и отговорте във въпросника
    public class QuestionaryController
    {
        //Единичен обект на класа
        private static QuestionaryController instance;

        //Връща единичния обект на класа. Ако няма, то създава такъв чрез конструктора
        public static QuestionaryController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new QuestionaryController();
                }

                return instance;
            }
        }

        //Брой въпроси във въпросника
        public int TotalQuestions
        {
            get
            {
                return Questions.Count;
            }
        }

        //Брой отговори във въпросника
        public int TotalAnswers
        {
            get
            {
                // Before Set there is no list, so 0 is reported.
                return Answers == null ? 0 : Answers.Count;
            }
        }

        //Връща дали въпросникът е попълнен 
        public bool IsComplete
        {
            get
            {
                // Set has to run first, because before that Questions is null.
                return TotalQuestions == TotalAnswers;
            }
        }

        //Връща списъка от въпроси
        public List<Question> Questions
        {
            get
            {
                if (Questionnaire == null) return null;
                return Questionnaire.Questions;
            }
        }

        //Въпросник
        IQuestionary Questionnaire { get; set; }

        //Списък с отговорите
        List<Answer> Answers { get; set; }

        //Метод за задаване на въпросник
        public void Set(IQuestionary q)
        {
            // A new questionnaire starts with no answers, and earlier answers are dropped.
            Answers = new List<Answer>();
            Questionnaire = q;
        }

        //Функция за валидация дали може да се отговаря на даден въпрос. 
        //Връща true ако зададения порден номер е 0 или по-малък (Базираме се на условието, че винаги трябва да се отговаря на първия въпрос, който е с пореден номер 0)
        //Връща true ако има отговор на въпрос с пореден номер точно с 1 преди зададения параметър
        public bool IsQuestionAllowed(int sortNum)
        {
            // Sort 0 and below are always open. Any other number needs an answer whose question
            // has the number one lower, so 3 opens only after 2 is answered. Answers must already
            // exist, so Set has to run first.
            return sortNum <= 0 || Answers.Find(x => x.Question.Sort == sortNum - 1) != null;
        }

        //Функция за връщане на отговор спрямо подаден въпрос
        public Answer GetAnswer(Question question)
        {
            return Answers.Find(x => x.Question.Id == question.Id);
        }

        //Функция за връщане на въпрос спрямо подаден пореден номер. 
        //Връща null ако не е валиден(виж по горе) въпрос
        public Question GetQuestion(int sortNum)
        {
            // This gives null both when the question is locked and when no question has that
            // number, for example past the last one.
            return IsQuestionAllowed(sortNum) ? Questions.Find(x => x.Sort == sortNum) : null;
        }

        //Функция за задаване на числов отговор и подаден въпрос. 
        //Съответният отговор ще се отреди към въпроса, който е подаден на функцията
        //Добавя отговорите към обекта, който пази всички отговори
        public void SetAnswer(Question question, int answerNum)
        {
            // Looking up by question Id makes a repeated answer overwrite the stored one, so each
            // question holds at most one answer and IsComplete can compare counts.
            Answer answer = Answers.Find(x => x.Question.Id == question.Id);
            if (answer == null)
            {
                answer = Core.Context.Answer.New(question);
                Answers.Add(answer);
            }
            answer.AnswerNum = answerNum;
        }

        //Функция за задаване на текстов отговор и подаден въпрос. 
        //Съответният отговор ще се отреди към въпроса, който е подаден на функцията
        //Добавя отговорите към обекта, който пази всички отговори
        public void SetAnswer(Question question, string answerText)
        {
            Answer answer = Answers.Find(x => x.Question.Id == question.Id);
            if (answer == null)
            {
                answer = Core.Context.Answer.New(question);
                Answers.Add(answer);
            }
            answer.AnswerText = answerText;
        }

        //Функция за съхраняване на отговорите локално
        //Функцията връща списък с отговорите
        public IEnumerable<Answer> Save()
        {
            for (int i = 0; i < Answers.Count; i++)
            {
                Answers[i] = Core.Context.Answer.Save(Answers[i]);
            }
            return Answers;
        }
    }
}
