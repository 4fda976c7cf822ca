#!/bin/bash
# Builds the example and runs a zip of two files through the component, as the receive pipeline would.
set -e
cd "$(dirname "$0")"
dotnet build example -v q --nologo
tmp=$(mktemp -d); trap 'rm -rf "$tmp"' EXIT
python3 - "$tmp" <<'PY'
import sys, zipfile
d = sys.argv[1]
open(d + "/a.txt", "w").write("hello\n")
open(d + "/b.txt", "w").write("".join("line %d\n" % i for i in range(1000)))
with zipfile.ZipFile(d + "/in.zip", "w", zipfile.ZIP_DEFLATED) as z:
	z.write(d + "/a.txt", "a.txt")
	z.write(d + "/b.txt", "b.txt")
PY
dotnet run --no-build --project example -- "$tmp/in.zip" "$tmp/out"
cmp "$tmp/a.txt" "$tmp/out/message1"
cmp "$tmp/b.txt" "$tmp/out/message2"
[ ! -e "$tmp/out/message3" ]
echo "1 passed, 0 failed"
