// Does the receive pipeline's part: hands in.zip to the component and writes each message it gives back to outdir.
using System.IO;
using Microsoft.BizTalk.Component.Interop;
using Microsoft.BizTalk.Message.Interop;
using UnzipDisassembler;

IPipelineContext context = new PipelineContext();
IBaseMessage inMsg = context.GetMessageFactory().CreateMessage();
inMsg.AddPart("Body", context.GetMessageFactory().CreateMessagePart(), true);
inMsg.BodyPart.Data = File.OpenRead(args[0]);

UnzipDisassemblerComponent component = new UnzipDisassemblerComponent();
// Disassemble must come before GetNext; GetNext then yields one message per call, null once none
// remain.
component.Disassemble(context, inMsg);
Directory.CreateDirectory(args[1]);
int count = 0;
IBaseMessage outMsg;
while ((outMsg = component.GetNext(context)) != null)
{
	using FileStream file = File.Create(Path.Combine(args[1], "message" + ++count));
	outMsg.BodyPart.Data.CopyTo(file);
}
