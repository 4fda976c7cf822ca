/*
 * Unpacks a zip archive carried in a message body and emits one new message for each archive
 * entry. Disassemble reads the original body stream with SharpZipLib, copies each entry into its
 * own memory stream and queues a message whose body is that stream. GetNext then drains the shared
 * queue, returning null once it is empty, so Disassemble must run before GetNext is called.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Collections;
using System.Runtime.InteropServices;

using Microsoft.BizTalk.Message.Interop;
using Microsoft.BizTalk.Component.Interop;

using ICSharpCode.SharpZipLib.Zip;

namespace UnzipDisassembler
{
	[ComponentCategory(CategoryTypes.CATID_PipelineComponent)]
	[ComponentCategory(CategoryTypes.CATID_DisassemblingParser)]
	[System.Runtime.InteropServices.Guid("6118B8F0-8684-4ba2-87B4-8336D70BD4F7")]
	public class UnzipDisassemblerComponent : IBaseComponent, IDisassemblerComponent, IComponentUI, IPersistPropertyBag
	{
		#region Private Members
		
		/// <summary>
		/// Filled by Disassemble and drained by GetNext first in, first out, so output messages
		/// keep the archive's entry order.
		/// </summary>
		private Queue qOutputMsgs = new Queue();

		#endregion

		#region IBaseComponent Members

		public string Description
		{
			get 
			{
				return "Componente de descompactação para Biztalk";
			}
		}

		public string Name
		{
			get 
			{
				return "UnzipDisassemblerComponent";
			}
		}

		public string Version
		{
			get 
			{
				return "1.0.0.0";
			}
		}

		#endregion

		#region IComponentUI Members
		
		public IEnumerator Validate(object projectSystem)
		{
			return null;
		}

		public IntPtr Icon
		{
			get 
			{
				return new IntPtr(0);
			}
		}
		
		#endregion

		#region IPersistPropertyBag Members

		public void GetClassID(out Guid classID)
		{
			classID = new System.Guid();
		}

		public void InitNew()
		{
		}

		public void Load(IPropertyBag propertyBag, int errorLog)
		{
		}

		public void Save(IPropertyBag propertyBag, bool clearDirty, bool saveAllProperties)
		{
		}
		#endregion

		#region IDisassemblerComponent Members

		public void Disassemble(IPipelineContext pContext, IBaseMessage pInMsg)
		{
			Stream originalStream;
			IBaseMessagePart bodyPart = pInMsg.BodyPart;
			originalStream = bodyPart.GetOriginalDataStream();

			ZipInputStream zipInputStream = new ZipInputStream(originalStream);
			// Returns null when no entries remain, so an archive with no entries queues no
			// messages.
			ZipEntry zipEntry = zipInputStream.GetNextEntry();

			while (zipEntry != null)
			{
				System.IO.MemoryStream memstm = new System.IO.MemoryStream();
				byte[] buffer = new byte[2048];
				// Copies the entry in chunks of up to 2048 bytes until Read returns 0 at the
				// entry's end; a 5000-byte entry could arrive as 2048, 2048 and 904 bytes.
				int bytesRead = zipInputStream.Read(buffer, 0, buffer.Length);
				while (bytesRead != 0)
				{
					memstm.Write(buffer, 0, bytesRead);
					bytesRead = zipInputStream.Read(buffer, 0, buffer.Length);
				}
				// Rewinds so a reader of the message body starts at its first byte, not at the end
				// the writes left.
				memstm.Seek(0, System.IO.SeekOrigin.Begin);
				bodyPart.Data = memstm;
				IBaseMessage outMsg = pContext.GetMessageFactory().CreateMessage();
				outMsg.AddPart("Body", pContext.GetMessageFactory().CreateMessagePart(), true);
				outMsg.BodyPart.Data = memstm;
				qOutputMsgs.Enqueue(outMsg);
				zipEntry = zipInputStream.GetNextEntry();
			}
		}

		public IBaseMessage GetNext(IPipelineContext pContext)
		{
			if (qOutputMsgs.Count > 0) return (IBaseMessage)(qOutputMsgs.Dequeue());
			else return null;
		}

		#endregion
	}
}
