#!/usr/bin/env bash
# Builds the program, then runs it as a user would, from a new folder, with HOME at a temporary home.
cd "$(dirname "$0")"
dotnet build --nologo -v q || { echo "0 passed, 1 failed"; exit 1; }
dll=$PWD/bin/Debug/net10.0/Program.dll tmp=$(mktemp -d) pass=0 fail=0
trap 'rm -rf "$tmp"' EXIT
check() { if "$@"; then pass=$((pass + 1)); else echo "failed: $*"; fail=$((fail + 1)); fi; }
run() { mkdir -p "$tmp/$1/home/Documents" "$tmp/$1/run" && (cd "$tmp/$1/run" && HOME=$tmp/$1/home dotnet "$dll"); }
ff() { head -c "$1" /dev/zero | tr '\0' '\377'; }

# No save folder: the program only makes an empty savedata/.
check run empty
check [ "$(cd "$tmp/empty/run" && find savedata)" = savedata ]

# The job: each SonicAdventure??.snc is sized to 0x570 bytes, gets its checksum and is written as SonicDX??.snc.
saves="$tmp/job/home/Documents/SEGA/Sonic Adventure DX/SAVEDATA"
mkdir -p "$saves"
printf ABCD123456789 > "$saves/SonicAdventure00.snc"
ff 1536 > "$saves/SonicAdventure01.snc"
printf x > "$saves/SonicAdventure00.bak"
run job
{ printf '\xe3\xb1CD123456789'; head -c 1379 /dev/zero; } > "$tmp/00"
{ printf '\xc8\x46'; ff 1390; } > "$tmp/01"
cd "$tmp/job/run/savedata"
check [ "$(echo *)" = "SonicDX00.snc SonicDX01.snc" ]
check cmp SonicDX00.snc "$tmp/00"
check cmp SonicDX01.snc "$tmp/01"

echo "$pass passed, $fail failed"
[ "$fail" -eq 0 ]
