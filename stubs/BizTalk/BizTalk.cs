// Stand-in for BizTalk Server, the host that loads the component: only what UnzipDisassemblerComponent uses.
using System;
using System.Collections;
using System.IO;

namespace Microsoft.BizTalk.Component.Interop
{
	using Microsoft.BizTalk.Message.Interop;

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class ComponentCategoryAttribute : Attribute
	{
		public ComponentCategoryAttribute(string category)
		{
		}
	}

	public static class CategoryTypes
	{
		public const string CATID_PipelineComponent = "PipelineComponent";
		public const string CATID_DisassemblingParser = "DisassemblingParser";
	}

	public interface IBaseComponent
	{
		string Description { get; }
		string Name { get; }
		string Version { get; }
	}

	public interface IComponentUI
	{
		IEnumerator Validate(object projectSystem);
		IntPtr Icon { get; }
	}

	public interface IPropertyBag
	{
	}

	public interface IPersistPropertyBag
	{
		void GetClassID(out Guid classID);
		void InitNew();
		void Load(IPropertyBag propertyBag, int errorLog);
		void Save(IPropertyBag propertyBag, bool clearDirty, bool saveAllProperties);
	}

	public interface IPipelineContext
	{
		IBaseMessageFactory GetMessageFactory();
	}

	public interface IDisassemblerComponent
	{
		void Disassemble(IPipelineContext pContext, IBaseMessage pInMsg);
		IBaseMessage GetNext(IPipelineContext pContext);
	}

	public class PipelineContext : IPipelineContext, IBaseMessageFactory
	{
		public IBaseMessageFactory GetMessageFactory()
		{
			return this;
		}

		public IBaseMessage CreateMessage()
		{
			return new Message();
		}

		public IBaseMessagePart CreateMessagePart()
		{
			return new MessagePart();
		}
	}
}

namespace Microsoft.BizTalk.Message.Interop
{
	public interface IBaseMessageFactory
	{
		IBaseMessage CreateMessage();
		IBaseMessagePart CreateMessagePart();
	}

	public interface IBaseMessage
	{
		IBaseMessagePart BodyPart { get; }
		void AddPart(string partName, IBaseMessagePart part, bool bBody);
	}

	public interface IBaseMessagePart
	{
		Stream Data { get; set; }
		Stream GetOriginalDataStream();
	}

	public class Message : IBaseMessage
	{
		public IBaseMessagePart BodyPart { get; private set; }

		public void AddPart(string partName, IBaseMessagePart part, bool bBody)
		{
			// Non-body parts and part names are dropped here, while BizTalk keeps every added part
			// under its name.
			if (bBody) BodyPart = part;
		}
	}

	public class MessagePart : IBaseMessagePart
	{
		public Stream Data { get; set; }

		public Stream GetOriginalDataStream()
		{
			// Gives the current Data, whereas BizTalk gives the stream from before Data was
			// replaced.
			return Data;
		}
	}
}
