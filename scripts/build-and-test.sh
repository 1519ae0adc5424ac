#!/usr/bin/env bash
# Builds every part in ConMas.slnx and runs every test project under Mono, one project at a time and its tests one at a
# time (Mono's test host sometimes crashes when they run side by side; a project whose test host still crashed is run
# again, up to three times); ends with "N passed, N failed".
set -uo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
cd "$top"
export MONO_IOMAP=all
dotnet build ConMas.slnx -nologo -v:q -clp:ErrorsOnly || exit 1
passed=0 failed=0 rc=0
for proj in $(grep -o 'tests/[^"]*\.csproj' ConMas.slnx); do
  for try in 1 2 3; do
    out=$(dotnet test "$proj" --no-build -nologo -- xUnit.ParallelizeTestCollections=false 2>&1)
    summary=$(grep -E '^(Passed|Failed)!' <<<"$out")
    [ -n "$summary" ] && break
  done
  echo "$out"
  if [ -z "$summary" ]; then rc=1; continue; fi
  passed=$((passed + $(grep -oE 'Passed: +[0-9]+' <<<"$summary" | awk '{print $2}')))
  failed=$((failed + $(grep -oE 'Failed: +[0-9]+' <<<"$summary" | awk '{print $2}')))
done
echo "$passed passed, $failed failed"
[ "$rc" = 0 ] && [ "$failed" = 0 ]
