// Replacement for inkle's C# ink runtime (Ink.Runtime), which no registry serves here: a thin
// hand-on to inkjs's Story (npm, copied beside this assembly as ink.js) running in Jint, so the real
// ink runtime does the work. Only the members the game's scripts call are written.
using System;
using System.Collections.Generic;
using System.IO;
using Jint;
using Jint.Native;

namespace Ink
{
    public enum ErrorType { Author, Warning, Error }

    public delegate void ErrorHandler(string message, ErrorType type);
}

namespace Ink.Runtime
{
    public class Story
    {
        static readonly Prepared<Acornima.Ast.Script> inkjs =
            Engine.PrepareScript(File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "ink.js")), "ink.js");

        readonly Engine engine = new Engine();
        readonly JsValue story;
        ErrorHandler errorHandlers;

        public Story(string json)
        {
            engine.Execute(inkjs);
            engine.SetValue("json", json);
            story = engine.Evaluate("new inkjs.Story(json)");
        }

        /// <summary>With a handler, story errors and warnings reach it instead of being thrown, as in ink.</summary>
        public event ErrorHandler onError
        {
            add { errorHandlers += value; HandErrorsOn(); }
            remove { errorHandlers -= value; HandErrorsOn(); }
        }

        void HandErrorsOn()
        {
            story.AsObject().Set("onError", errorHandlers == null ? JsValue.Null
                : JsValue.FromObject(engine, new Action<string, double>((message, type) => errorHandlers?.Invoke(message, (ErrorType)(int)type))));
        }

        JsValue Call(string method, params object[] args) => engine.Invoke(story.Get(method), story, args);

        public void ChoosePathString(string path) => Call("ChoosePathString", path);

        public bool canContinue => story.Get("canContinue").AsBoolean();

        public string Continue() => Call("Continue").AsString();

        public List<string> currentTags
        {
            get
            {
                var tags = new List<string>();
                foreach (var tag in story.Get("currentTags").AsArray()) tags.Add(tag.AsString());
                return tags;
            }
        }

        public List<Choice> currentChoices
        {
            get
            {
                var choices = new List<Choice>();
                foreach (var choice in story.Get("currentChoices").AsArray())
                    choices.Add(new Choice(choice.Get("text").AsString(), new Path(choice.Get("targetPath").Get("componentsString").AsString())));
                return choices;
            }
        }
    }

    public class Choice
    {
        public readonly string text;
        public readonly Path targetPath;

        public Choice(string text, Path targetPath)
        {
            this.text = text;
            this.targetPath = targetPath;
        }
    }

    /// <summary>A path in the story; its string form is the one ChoosePathString takes.</summary>
    public class Path
    {
        readonly string components;

        public Path(string components) => this.components = components;

        public override string ToString() => components;
    }
}
