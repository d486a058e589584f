#!/usr/bin/env python3
"""Writes each <table>.bytes from <table>.tsv beside it, in the layout the row classes' ReadBody reads:
a big-endian int row count, then per row each column in header order: `:int` a big-endian 4-byte int,
`:string` a big-endian 4-byte UTF-8 byte length and the bytes. Run: python3 build_rof.py"""
import glob, os, struct

for tsv in sorted(glob.glob(os.path.join(os.path.dirname(os.path.abspath(__file__)), "*.tsv"))):
    with open(tsv, encoding="utf-8") as f:
        lines = [l.rstrip("\n") for l in f if l.strip()]
    types = [h.split(":")[1] for h in lines[0].split("\t")]
    rows = [l.split("\t") for l in lines[1:]]
    out = bytearray(struct.pack(">i", len(rows)))
    for row in rows:
        assert len(row) == len(types), f"{tsv}: {row}"
        for kind, cell in zip(types, row):
            if kind == "int":
                out += struct.pack(">i", int(cell))
            else:
                data = cell.encode("utf-8")
                out += struct.pack(">I", len(data)) + data
    with open(tsv[:-4] + ".bytes", "wb") as f:
        f.write(out)
