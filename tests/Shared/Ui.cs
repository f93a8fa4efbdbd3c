// Test helpers: run Windows Forms code on one UI thread, answer the modal forms (message boxes and
// dialogs) that it opens, and reach the forms' private members.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

public static class UiThread
{
	private static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();

	static UiThread()
	{
		Thread thread = new Thread(() => { foreach (Action action in Work.GetConsumingEnumerable()) action(); });
		thread.IsBackground = true;
		thread.SetApartmentState(ApartmentState.STA);
		thread.Start();
	}

	/// <summary>
	/// Runs the action on the UI thread and rethrows what it throws. Afterwards the pending
	/// messages are handled, among them the quit message of an Application.Exit.
	/// </summary>
	public static void Run(Action action)
	{
		Exception error = null;
		using (ManualResetEventSlim done = new ManualResetEventSlim())
		{
			Work.Add(() =>
			{
				try { action(); }
				catch (Exception e) { error = e; }
				finally { Application.DoEvents(); done.Set(); }
			});
			if (!done.Wait(TimeSpan.FromSeconds(120))) throw new TimeoutException("The UI thread did not finish.");
		}
		if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
	}
}

/// <summary>
/// While it lives, answers each modal form that opens: the next step takes it (a step returns
/// false to wait for another form); without steps a message box gets its first button and a
/// dialog is closed. Every message box's text is kept in Messages.
/// </summary>
public sealed class Ui : IDisposable
{
	public readonly List<string> Messages = new List<string>();
	private readonly LinkedList<Func<Form, bool>> _steps;
	private readonly HashSet<Form> _seen = new HashSet<Form>();
	private readonly HashSet<Form> _handling = new HashSet<Form>();
	private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer { Interval = 50 };

	public Ui(params Func<Form, bool>[] steps)
	{
		_steps = new LinkedList<Func<Form, bool>>(steps);
		_timer.Tick += Tick;
		_timer.Start();
	}

	public void Dispose()
	{
		_timer.Dispose();
	}

	public static Func<Form, bool> Answer(DialogResult result)
	{
		return form => IsMessageBox(form) && Close(form, result);
	}

	public static Func<Form, bool> With<T>(Action<T> action) where T : Form
	{
		return form =>
		{
			if (!(form is T)) return false;
			action((T) form);
			return true;
		};
	}

	public static T Field<T>(object target, string name)
	{
		return (T) FindField(target.GetType(), name).GetValue(target);
	}

	public static void SetField(object target, string name, object value)
	{
		FindField(target.GetType(), name).SetValue(target, value);
	}

	public static object Call(object target, string name, params object[] arguments)
	{
		Type type = target as Type ?? target.GetType();
		for (; type != null; type = type.BaseType)
		{
			MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly)
				.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments.Length);
			if (method != null)
			{
				try { return method.Invoke(method.IsStatic ? null : target, arguments); }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			}
		}
		throw new MissingMethodException(name);
	}

	/// <summary>
	/// Clicks a menu item or a button of the form.
	/// </summary>
	public static void Click(object target, string name)
	{
		object control = Field<object>(target, name);
		if (control is MenuItem) ((MenuItem) control).PerformClick();
		else ((Button) control).PerformClick();
	}

	public static void Popup(object target, string name)
	{
		Call(Field<MenuItem>(target, name), "OnPopup", EventArgs.Empty);
	}

	/// <summary>
	/// Shows a form the way a user opens it and lets it run its Initialize.
	/// </summary>
	public static void Show(Form form)
	{
		form.Show();
		Application.DoEvents();
	}

	private static FieldInfo FindField(Type type, string name)
	{
		for (; type != null; type = type.BaseType)
		{
			FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);
			if (field != null) return field;
		}
		throw new MissingFieldException(name);
	}

	private static bool IsMessageBox(Form form)
	{
		return form.GetType().Name == "MessageBoxForm";
	}

	private static bool Close(Form form, DialogResult result)
	{
		form.DialogResult = result;
		return true;
	}

	/// <summary>
	/// A step is taken off the list while it runs, so that a form it opens goes to the next step;
	/// a timer does not tick again while its tick runs, so another one watches meanwhile.
	/// </summary>
	private void Tick(object sender, EventArgs e)
	{
		Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !f.IsDisposed);
		if (form == null || _handling.Contains(form)) return;
		if (_seen.Add(form) && IsMessageBox(form)) Messages.Add(Field<string>(form, "msgbox_text"));
		_handling.Add(form);
		System.Windows.Forms.Timer nested = new System.Windows.Forms.Timer { Interval = 50 };
		nested.Tick += Tick;
		nested.Start();
		try
		{
			if (_steps.Count > 0)
			{
				Func<Form, bool> step = _steps.First.Value;
				_steps.RemoveFirst();
				if (!step(form)) _steps.AddFirst(step);
			}
			else if (IsMessageBox(form))
			{
				MessageBoxButtons buttons = Field<MessageBoxButtons>(form, "msgbox_buttons");
				Close(form, buttons == MessageBoxButtons.OK || buttons == MessageBoxButtons.OKCancel ? DialogResult.OK : DialogResult.Yes);
			}
			else
				form.Close();
		}
		finally
		{
			nested.Dispose();
			_handling.Remove(form);
		}
	}
}

/// <summary>
/// A stand-in for the desktop's viewer (xdg-open) that notes what it is asked to open.
/// </summary>
public static class Viewer
{
	/// <summary>
	/// Puts the stand-in into the folder and the folder first on the PATH; returns its log.
	/// </summary>
	public static string Install(string folder)
	{
		string log = System.IO.Path.Combine(folder, "viewer.log");
		string viewer = System.IO.Path.Combine(folder, "xdg-open");
		System.IO.File.WriteAllText(viewer, "#!/bin/sh\necho \"$1\" >> '" + log + "'\n");
		System.Diagnostics.Process.Start("chmod", "+x " + viewer).WaitForExit();
		Environment.SetEnvironmentVariable("PATH", folder + ":" + Environment.GetEnvironmentVariable("PATH"));
		return log;
	}

	/// <summary>
	/// What the viewer was asked to open, once it has been.
	/// </summary>
	public static string Viewed(string log)
	{
		for (int i = 0; i < 200 && !System.IO.File.Exists(log); i++) Thread.Sleep(100);
		return System.IO.File.ReadAllText(log).Trim();
	}
}
