/*
 * Sets up a console test of a light controlled through generic commands. Four definitions (on, up,
 * down, off) share two int parameters, a light id and a level step. They are created once as
 * shared singletons. Activators raise the commands and handlers react to them. Each handler's
 * Execute changes which handlers are enabled, and the activators' CanExecute callback prints the
 * state it reports. LightTest must create the command instances before the activators and
 * handlers, and Start then maps arrow keys to the four activators.
 */
using System;
using System.Linq;
using LorreNor.GenericPlatform;

namespace GenericCommand.TestCommands
{
	/// <summary>
	/// The four subclasses differ only in the command name, the description text and whether the
	/// level step is negated.
	/// </summary>
	public class LightCommandDefinition : UnifiedClientCommandDefinition
	{
		public string GlobalDescription { get; private set; }

		public LightCommandDefinition()
		{
			// The parameter objects returned by AddParameter are kept, because the same objects
			// create parameter values in CreateInstanceInternal and read them back through
			// TryGetValue in the filters and callbacks.
			this.LightId = AddParameter( new GenericCommandParameter<int>( "LightId" ) );
			this.LevelStep = AddParameter(new GenericCommandParameter<int>("LevelStep"));
		}

		public GenericCommandParameter<int> LightId { get; }

		public GenericCommandParameter<int> LevelStep { get; }

		/// <summary>
		/// canExecute defaults to true, and no subclass passes it, so every instance created
		/// through these definitions starts enabled.
		/// </summary>
		protected GenericCommandInstance CreateInstanceInternal( Object owner, String name, Int32 lightId, Int32 levelStep, String description, Boolean canExecute = true )
		{
			// The description passed in is also stored in GlobalDescription, so the most recently
			// created instance decides the fallback text that CanExecute prints.
			var i = CreateInstance( owner, name, Description.Create( GlobalDescription = description ), LevelStep.Create(levelStep), LightId.Create( lightId ) );
			i.CanExecute = canExecute;
			return i;
		}
	}

	public class LightOnCommandDefinition : LightCommandDefinition
	{
		public GenericCommandInstance CreateInstance( Object owner, Int32 lightId, Int32 levelStep )
		{
			// On and Up keep the step as given; Down and Off negate it.
			return this.CreateInstanceInternal(owner, "LightOn", lightId, levelStep, "ВКЛ");
		}
	}

	public class LightUpCommandDefinition : LightCommandDefinition
	{
		public GenericCommandInstance CreateInstance( Object owner, Int32 lightId, Int32 levelStep )
		{
			return this.CreateInstanceInternal(owner, "LightUp", lightId, levelStep, "+" );
		}
	}

	public class LightDownCommandDefinition : LightCommandDefinition
	{
		public GenericCommandInstance CreateInstance( Object owner, Int32 lightId, Int32 levelStep )
		{
			// The negated step is what the instance carries. For example, LightTest passes 10, so
			// the Down instance holds a LevelStep of -10.
			return this.CreateInstanceInternal(owner, "LightDown", lightId, -levelStep, "-" );
		}
	}

	public class LightOffCommandDefinition : LightCommandDefinition
	{
		public GenericCommandInstance CreateInstance( Object owner, Int32 lightId, Int32 levelStep )
		{
			return this.CreateInstanceInternal(owner, "LightOff", lightId, -levelStep, "ВЫКЛ");
		}
	}

	public class LightCommands : Commands
	{
		/// <summary>
		/// Each definition is resolved once through GenericCommandBroker.Current when the type is
		/// first initialized, so the broker must already be available by then.
		/// </summary>
		public static readonly LightOnCommandDefinition On = GenericCommandBroker.Current.EnsureCommand<LightOnCommandDefinition>();

		public static readonly LightUpCommandDefinition Up = GenericCommandBroker.Current.EnsureCommand<LightUpCommandDefinition>();

		public static readonly LightDownCommandDefinition Down = GenericCommandBroker.Current.EnsureCommand<LightDownCommandDefinition>();

		public static readonly LightOffCommandDefinition Off = GenericCommandBroker.Current.EnsureCommand<LightOffCommandDefinition>();
	}

	public class LightActivators
	{
		private readonly GenericCommandActivator onActivator;
		private readonly GenericCommandActivator offActivator;
		private readonly GenericCommandActivator upActivator;
		private readonly GenericCommandActivator downActivator;
		/// <summary>
		/// All four activators run in Background mode and share one filter and one CanExecute
		/// callback, so the callback has to tell them apart through the sender's CommandDefinition.
		/// </summary>
		public LightActivators()
		{
			this.onActivator = LightCommands.On.CreateActivator( "LightOnActivator", this.CommandFilter, GenericCommandAsyncMode.Background, CanExecute );
			this.upActivator = LightCommands.Up.CreateActivator("LightUpActivator", this.CommandFilter, GenericCommandAsyncMode.Background, CanExecute);
			this.downActivator = LightCommands.Down.CreateActivator("LightDownActivator", this.CommandFilter, GenericCommandAsyncMode.Background, CanExecute);
			this.offActivator = LightCommands.Off.CreateActivator( "LightOffActivator", this.CommandFilter, GenericCommandAsyncMode.Background, CanExecute );
		}

		public void TurnLightOn()
		{
			this.onActivator.Execute();
		}

		public void LightUp()
		{
			this.upActivator.Execute();
		}

		public void LightDown()
		{
			this.downActivator.Execute();
		}

		public void TurnLightOff()
		{
			this.offActivator.Execute();
		}

		private Boolean CommandFilter( GenericCommandInstance i )
		{
            // The parsed id is not used; every instance passes the filter.
            if (LightCommands.On.LightId.TryGetValue(i, out Int32 id))
            {
            }

            return true;
		}

		private void CanExecute( Object sender, GenericCommandCanExecuteEventArgs e )
		{
			var a = (GenericCommandActivator) sender;
			// FirstOrDefault gives null when no command is enabled, and the printed text then
			// falls back to the definition's GlobalDescription.
			var i = e.EnabledCommands.FirstOrDefault();
			// The cast assumes each activator's definition derives from LightCommandDefinition,
			// which holds for the four activators created in this class.
			var d = (LightCommandDefinition) a.CommandDefinition;
			// Each subclass always passes the same description literal, so this is that literal
			// once any instance of the definition has been created. Before that it is null and
			// prints as empty text.
			var description = d.GlobalDescription;
			if ( i != null )
				d.Description.TryGetValue( i, out description );
			Console.WriteLine( $@"CANEXECUTE: {d.GetType().Name}: {a.CanExecute}  [{description}];" );
		}
	}

	public class GenericCommandPolicy
	{
	}

	public class GenericCommandCanExecutePolicy : GenericCommandPolicy
	{
		public Boolean Value { get; set; }
	}

	public class LightHandlers
	{
		private readonly LightActivators activators;
		private readonly GenericCommandHandler onHandler;
		private readonly GenericCommandHandler offHandler;
		private readonly GenericCommandHandler upHandler;
		private readonly GenericCommandHandler downHandler;
		/// <summary>
		/// The handlers use mixed modes: On and Down run in UserInterface mode, Up and Off in
		/// Background. All four are enabled here, and Init replaces this state with its own
		/// starting state.
		/// </summary>
		public LightHandlers( LightActivators activators )
		{
			this.activators = activators;
			this.onHandler = LightCommands.On.CreateHandler( "LightOnHandler", CommandFilter, GenericCommandAsyncMode.UserInterface, Execute );
			this.upHandler = LightCommands.Up.CreateHandler( "LightUpHandler", CommandFilter, GenericCommandAsyncMode.Background, Execute );
			this.downHandler = LightCommands.Down.CreateHandler( "LightDownHandler", CommandFilter, GenericCommandAsyncMode.UserInterface, Execute );
			this.offHandler = LightCommands.Off.CreateHandler( "LightOffHandler", CommandFilter, GenericCommandAsyncMode.Background, Execute );
			this.onHandler.CanExecute = true;
			this.upHandler.CanExecute = true;
			this.downHandler.CanExecute = true;
			this.offHandler.CanExecute = true;
		}

		private Boolean CommandFilter( GenericCommandInstance i )
		{
			if ( LightCommands.On.LightId.TryGetValue( i, out Int32 id ) )
			{
			}

			return true;
		}

		/// <summary>
		/// The handlers' enabled flags act as a small state machine. For example, starting from
		/// Init, pressing Off disables Off, Up and Down and enables On. Pressing On afterwards
		/// enables the other three and disables On.
		/// </summary>
		private void Execute( Object sender, GenericCommandExecuteEventArgs e )
		{
			var i = e.CommandInstance;
			Console.WriteLine( i.CommandDefinition.GetType().Name );

            // Definitions are compared by reference against the shared singletons in
            // LightCommands.
            if (i.CommandDefinition == LightCommands.On)
            {
                onHandler.CanExecute = false;
                offHandler.CanExecute = true;
                upHandler.CanExecute = true;
                downHandler.CanExecute = true;
            }
            else if (i.CommandDefinition == LightCommands.Up)
            {
                // Up and Down leave the enabled state unchanged.
                return;
            }
            else if (i.CommandDefinition == LightCommands.Down)
            {
                return;
            }
            else if (i.CommandDefinition == LightCommands.Off)
            {
                offHandler.CanExecute = false;
                onHandler.CanExecute = true;
                // While the light is off, only On is enabled.
                upHandler.CanExecute = false;
                downHandler.CanExecute = false;
            }
		}

		public void Init()
		{
			// This starting state treats the light as already on: only On is disabled.
			this.onHandler.CanExecute = false;
			this.offHandler.CanExecute = true;
			this.upHandler.CanExecute = true;
			this.downHandler.CanExecute = true;
		}
	}

	public class LightTest
	{
		private readonly LightActivators activators;
		private readonly LightHandlers handlers;
		private readonly GenericCommandInstance onCommand;
		private readonly GenericCommandInstance upCommand;
		private readonly GenericCommandInstance downCommand;
		private readonly GenericCommandInstance offCommand;

		public LightTest()
		{
			// The instances are created before the activators and handlers. Each one targets light
			// 1 with step 10, so after this constructor each definition's GlobalDescription holds
			// its own description text. This is also the first use of LightCommands here, which
			// runs its static initialization through the broker.
			this.onCommand = LightCommands.On.CreateInstance( this, 1, 10 );
			this.upCommand = LightCommands.Up.CreateInstance( this, 1, 10 );
			this.downCommand = LightCommands.Down.CreateInstance( this, 1, 10 );
			this.offCommand = LightCommands.Off.CreateInstance( this, 1, 10 );
			this.activators = new LightActivators();
			this.handlers = new LightHandlers( this.activators );
		}

		public void Start()
		{
			// Init runs before the first key is read, so the first CanExecute report reflects the
			// light-on starting state and not the all-enabled state set by the LightHandlers
			// constructor.
			this.handlers.Init();
			// The loop only ends when Enter is pressed; other keys are echoed and ignored.
			while ( true )
			{
				var key = Console.ReadKey().Key;
				// Console.ReadKey already echoes the typed character, and the key name written
				// here follows it on the same line.
				Console.Write( key.ToString() + ": " );
				// The checks are separate ifs rather than else-ifs, but a single key matches at
				// most one of them. Right arrow turns the light on, left turns it off, and up and
				// down step the level.
				if ( key == ConsoleKey.UpArrow )
					this.activators.LightUp();
				if ( key == ConsoleKey.DownArrow )
					this.activators.LightDown();
				if ( key == ConsoleKey.RightArrow )
					this.activators.TurnLightOn();
				if ( key == ConsoleKey.LeftArrow )
					this.activators.TurnLightOff();
				if ( key == ConsoleKey.Enter )
					return;
			}
		}
	}
}
